// Stand-in for the game server's battle requests: adventure runs and sweeps, shards, the
// challenge tower, PvP lists and rewards. Runs are the client's: the server keeps the started
// stage and auth key, and a clear adds what the request names (gold, hero EXP, stars).
// Decided here by the simplest reading of the tables: a first clear gives the AdvRewardTable row's
// item, a repeat reward the AdvRepeatClearRewardTable row's items once ConditionClearCount clears
// are made, a star reward the AdvClearPointRewardTable row; a hero levels up while its EXP reaches
// LevelTable's LevelUpExp for its grade; a boss shard gives ShardTable's BossID hero, a normal one
// the lowest-grade hero of the hero table, for the row's shard count or GetJewelCount gems; the
// account gets the clear's EXP too and levels up while it reaches its level's AccountLevelTable
// NeedExp; PvP's only other player is the "rival" entry: team battles are fought against its heroes
// (a win adds its win_trophy to the season points), the arena as ArenaHandlers says, ranks list the
// player alone and seasons end without rewards; each cleared stage gathers one of the item of the
// account's adventure gather event, while it lists one ("gather_events", gather_type 1).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>
        /// Registers the battle packet handlers through On and Entry. The helpers below are the
        /// ones those handlers share. _advIdx and _authKey hold the one pending run: Adv_Start sets
        /// both, and Challenge_Start, Pvp_Team_Battle_Start and the guild battle start each replace
        /// _authKey, so only the key of the battle started last matches at its end. Adv_Clear
        /// settles the stage stored in _advIdx, not a stage named in the request, so it only makes
        /// sense after Adv_Start accepted that stage. A sweep calls ClearStage once per run with
        /// the summed monster drops and 3 stars. ClearStage changes the account JSON in place, and
        /// the star totals it writes into adv_area_info are what Adv_Star_Reward later sums against
        /// ConditionAccrueClearPoint.
        /// </summary>
        int _advIdx;
        string _authKey;

        void BattleHandlers()
        {
            On(PacketType.Adv_Start, p =>
            {
                C2S_AdvStart start = Read<C2S_AdvStart>(p);
                if (Table<AdvStageTableData>.GetProperty(start.advIdx) == null)
                    return new S2C_AdvStart { advStartResult = ServerError };
                _advIdx = start.advIdx;
                _authKey = Guid.NewGuid().ToString("N");
                return new S2C_AdvStart { advStartResult = 0, advIdx = start.advIdx, auth_key = _authKey };
            });
            On(PacketType.Adv_Clear, p =>
            {
                C2S_AdvClear clear = Read<C2S_AdvClear>(p);
                if (clear.auth_key != _authKey)
                    return new S2C_AdvClear { advClearResult = (int)AdvClearResult.kDifferentAuthKey };
                foreach (int uid in clear.portion_uids ?? new int[0])
                    Account.Find("items", uid)?.Remove();
                if (clear.clean_up > 0)
                {
                    JObject runs = new JObject();
                    // A sweep gains what the stage's monsters and boss drop (their DropGold and Exp).
                    AdvStageTableData stage = Table<AdvStageTableData>.GetProperty(_advIdx);
                    MonsterTableData[] mobs = stage._MonsterInfo.Concat(new[] { stage.MonsterInfo_Boss }).Select(id => Table<MonsterTableData>.GetProperty(id)).Where(m => m != null).ToArray();
                    for (int i = 0; i < clear.clean_up; i++)
                        runs[i.ToString()] = JObject.FromObject(ClearStage(_advIdx, true, mobs.Sum(m => m.DropGold), mobs.Sum(m => m.Exp), 3));
                    User["sweep_point"] = Math.Max(0, (int)User["sweep_point"] - clear.clean_up);
                    return new JObject { ["adv_cleanup"] = runs, ["use_portion"] = new JObject() };
                }
                return ClearStage(_advIdx, clear.is_clear, clear.getGold, clear.getExp, clear.clear_star);
            });
            On(PacketType.Adv_FriendList, p => new JObject
            {
                ["friends"] = new JArray(Account.List("friends").Select(f => new JObject
                {
                    ["uid"] = f["user_uid"], ["nickname"] = f["nickname"], ["hero_table_id"] = f["rep_chr_table_id"], ["hero_level"] = f["hero_level"],
                    ["hero_trans_level"] = f["trans_level"], ["hero_enchant"] = f["hero_enchant"], ["hero_attribute_id"] = f["hero_attribute_id"], ["skill_list"] = f["skill_list"],
                })),
            });
            On(PacketType.Adv_UseFriend, p => Result(0));
            On(PacketType.Adv_Repeat_Info, p =>
            {
                int stage = Read<C2S_Adv_Repeat_Info>(p).stage_id;
                return new S2C_Adv_Repeat_Info { is_first_clear = stage <= (int)User["adv_clear_index"], repeat_clear_count = RepeatCount(stage) };
            });
            On(PacketType.Adv_Repeat_Reward, p =>
            {
                int stage = Read<C2S_Adv_Repeat_Reward>(p).stage_id;
                AdvStageTableData data = Table<AdvStageTableData>.GetProperty(stage);
                AdvRepeatClearRewardTableData row = data == null ? null : Table<AdvRepeatClearRewardTableData>.GetProperty(data.RepeatClearRewardID);
                if (row == null || RepeatCount(stage) < row.ConditionClearCount)
                    return Result(1);
                foreach (int[] reward in new[] { new[] { row.Reward1_ItemID, row.Reward1_Count }, new[] { row.Reward2_ItemID, row.Reward2_Count }, new[] { row.Reward3_ItemID, row.Reward3_Count } })
                    if (reward[0] > 0)
                        AddItem(reward[0], reward[1]);
                Repeats[stage.ToString()] = RepeatCount(stage) - row.ConditionClearCount;
                return Result(0);
            });
            On(PacketType.Adv_Star_Reward, p =>
            {
                int id = Read<C2S_Adv_Star_Reward>(p).reward_id;
                AdvClearPointRewardTableData row = Table<AdvClearPointRewardTableData>.GetProperty(id);
                int stars = ((JArray)User["adv_area_info"]).Sum(a => (int)a["getMyStarCount"]);
                if (row == null || stars < row.ConditionAccrueClearPoint || id <= (int)User["adv_star_reward"])
                    return Result(1);
                Give(row.RewardType, row.RewardID, row.RewardCount);
                User["adv_star_reward"] = id;
                return Result(0);
            });
            On(PacketType.Shard_Get_Normal, p => Shard(Read<C2S_GetShardMonsterNormal>(p).areaIndex, Read<C2S_GetShardMonsterNormal>(p).useType, false));
            On(PacketType.Shard_Get_Boss, p => Shard(Read<C2S_GetShardMonsterBoss>(p).areaIndex, Read<C2S_GetShardMonsterBoss>(p).useType, true));
            On(PacketType.Challenge_Info, p => new S2C_ChallengeInfo { result = 0, myfloor = (int)(User["challenge_floor"] ?? 1), bestInfo = new BestPlayerInfo[0] });
            On(PacketType.Challenge_Start, p =>
            {
                C2S_ChallengeStart start = Read<C2S_ChallengeStart>(p);
                if (Table<ChallengeModeData>.GetProperty(start.challengeIdx) == null)
                    return Result((int)ChallengeStartResult.kInvalidAdvIdx);
                _authKey = Guid.NewGuid().ToString("N");
                return new S2C_ChallengeStart { result = 0, challengeIdx = start.challengeIdx, auth_key = _authKey };
            });
            On(PacketType.Challenge_TimeStart, p => null);
            On(PacketType.Challenge_Clear, p =>
            {
                C2S_ChallengeClear clear = Read<C2S_ChallengeClear>(p);
                bool first = clear.is_clear && clear.challengeIdx >= (int)(User["challenge_floor"] ?? 1);
                ChallengeModeData floor = Table<ChallengeModeData>.GetProperty(clear.challengeIdx);
                if (first)
                {
                    // A floor's first clear gives its rewards.
                    User["challenge_floor"] = clear.challengeIdx + 1;
                    foreach (int[] reward in new[] { new[] { floor.Reward1_Item, floor.Reward1_Count }, new[] { floor.Reward2_Item, floor.Reward2_Count }, new[] { floor.Reward3_Item, floor.Reward3_Count } })
                        if (reward[0] > 0)
                            AddItem(reward[0], reward[1]);
                }
                return new S2C_ChallengeClear { Result = clear.auth_key != _authKey ? 3 : clear.is_clear ? 0 : 1, clear_time = clear.clear_time, isFirst = first, isBest = first };
            });
            Entry(PacketType.Pvp_Team_Info, "pvp_team");
            Entry(PacketType.Pvp_Arena_Info, "pvp_arena");
            // Last season's standing and its reward items, claimed once (pre_season_reward 0 → 1).
            On(PacketType.Pvp_Team_PreInfo, p => new JObject(PreSeason.Properties()) { ["result"] = 0 });
            On(PacketType.Pvp_Team_Reward_Check, p =>
            {
                JObject team = (JObject)Account["pvp_team"];
                if ((int)team["pre_season_reward"] != 0)
                    return Result(1);
                foreach (JToken item in PreSeason["pre_season_reward_items"].SelectTokens("$.*[*]"))
                    AddItem((int)item["table_id"], (int)item["count"]);
                team["pre_season_reward"] = 1;
                return Result(0);
            });
            On(PacketType.Pvp_Team_Reward_List, p => new JObject { ["result"] = 0, ["received_reward_ids"] = new JArray() });
            On(PacketType.Pvp_Team_Battle_Start, p =>
            {
                JObject team = (JObject)Account["pvp_team"];
                if (Read<C2S_Pvp_Team_Battle_Start>(p).is_jewel)
                {
                    if ((int)User["gem"] < (int)team["pvp_Jewel_Count"])
                        return Result((int)PvpTeamStartResult.kNotEnoughJewel);
                    User["gem"] = (int)User["gem"] - (int)team["pvp_Jewel_Count"];
                }
                else if ((int)team["pvp_play_point"] <= 0)
                    return Result((int)PvpTeamStartResult.kNotEnoughPlaypoint);
                else
                    team["pvp_play_point"] = (int)team["pvp_play_point"] - 1;
                _authKey = Guid.NewGuid().ToString("N");
                return new JObject { ["result"] = 0, ["auth_key"] = _authKey, ["end_time_seconds"] = 180, ["match_user_nickname"] = Rival["nickname"], ["match_heroes"] = Rival["heroes"]?.DeepClone() ?? new JArray() };
            });
            On(PacketType.Pvp_Team_Battle_End, p =>
            {
                C2S_Pvp_Team_Battle_End end = Read<C2S_Pvp_Team_Battle_End>(p);
                JObject team = (JObject)Account["pvp_team"];
                bool win = end.is_win == (int)PvpTeamIsWin.kWin;
                string count = win ? "cur_season_win_count" : "cur_season_lose_count";
                team[count] = (int)team[count] + 1;
                team["cur_season_play_count"] = (int)team["cur_season_play_count"] + 1;
                team["cur_season_point"] = (int)team["cur_season_point"] + (win ? (int)Rival["win_trophy"] : 0);
                return Result(end.auth_key == _authKey ? 0 : ServerError);
            });
            ArenaHandlers();
            // The modes open at the account levels of the global table.
            On(PacketType.Account_Check_Arena, p => LevelLock("PvpArenaAccountLevel"));
            On(PacketType.Account_Check_TeamBattle, p => LevelLock("PvpModeLimitLevel"));
            On(PacketType.PvP_Reward, p => Result(0));
            foreach (PacketType rank in new[] { PacketType.Pvp_Team_Rank_All, PacketType.Pvp_Team_Rank_Group, PacketType.Pvp_Arena_Rank_All, PacketType.Pvp_Arena_Rank_Group })
                On(rank, p => new JObject
                {
                    ["result"] = 0,
                    ["rank_list"] = new JArray(new JObject { ["rank"] = 1, ["user_id"] = Account["login"]["userID"], ["nickname"] = User["nickname"], ["level"] = User["accountInfo"]["level"], ["point"] = User["trophy"] ?? 0 }),
                });
            On(PacketType.Account_Check_TownBattle, p => Result(0));
        }

        JObject PreSeason
        {
            get { return (JObject)Account["pvp_team_pre_season"] ?? new JObject { ["pre_season_reward_items"] = new JObject { ["group"] = new JArray(), ["total"] = new JArray() } }; }
        }

        JObject LevelLock(string global)
        {
            int level = Table<GlobalTableData>.GetProperty(global).Note;
            return new JObject { ["result"] = (int)User["accountInfo"]["level"] >= level ? 0 : 1, ["limitLevel"] = level };
        }

        JObject Repeats
        {
            get { return (JObject)(Account["repeat_clears"] ?? (Account["repeat_clears"] = new JObject())); }
        }

        int RepeatCount(int stage)
        {
            return (int?)Repeats[stage.ToString()] ?? 0;
        }

        /// <summary>Applies one clear (or failed run) of a stage and answers it as S2C_AdvClear.</summary>
        S2C_AdvClear ClearStage(int advIdx, bool isClear, int gold, int exp, int stars)
        {
            AdvStageTableData stage = Table<AdvStageTableData>.GetProperty(advIdx);
            if (stage == null)
                return new S2C_AdvClear { advClearResult = (int)AdvClearResult.kAdvClearInvalidSession };
            if (!isClear)
                return new S2C_AdvClear { advClearResult = (int)AdvClearResult.kAdvClearFail, clearAdvIndex = advIdx };
            User["gold"] = (int)User["gold"] + gold;
            foreach (int uid in ((JArray)HeroInven["party"])[(int)HeroInven["selectPartyNumber"]].Values<int>())
                AddHeroExp(Hero(uid), exp);
            AddAccountExp(exp);
            S2C_AdvClear reply = new S2C_AdvClear { advClearResult = 0, getGold = gold, getExp = exp, getAccountExp = exp, clearAdvIndex = advIdx, reward_item = new RewardItem[0] };
            if (advIdx > (int)User["adv_clear_index"])
            {
                User["adv_clear_index"] = advIdx;
                reply.first_clear = true;
                AdvRewardTableData first = Table<AdvRewardTableData>.GetProperty(advIdx);
                if (first != null && first.FirstRewardItemID > 0)
                {
                    AddItem(first.FirstRewardItemID, first.FirstRewardItemCount);
                    reply.reward_item = new[] { new RewardItem { getItemId = first.FirstRewardItemID, getItemCount = first.FirstRewardItemCount, getItemType = "item" } };
                }
                AdvStageTableData next = Table<AdvStageTableData>.GetProperty(stage.NextStage);
                if (next != null)
                    ((JArray)User["adv_area_info"])[next.AreaType - 1]["isOpen"] = true;
            }
            else
                Repeats[advIdx.ToString()] = RepeatCount(advIdx) + 1;
            JObject gather = Account.Find("gather_events", (int)EventGatherType.kAdventure, "gather_type");
            if (gather != null)
            {
                gather["gather_count"] = (int)gather["gather_count"] + 1;
                reply.eventGartherItemCount = 1;
            }
            JObject area = (JObject)((JArray)User["adv_area_info"])[stage.AreaType - 1];
            JObject grade = (JObject)(area["levelGetStarCount"][stage.DifficultyGrade.ToString()] ?? (area["levelGetStarCount"][stage.DifficultyGrade.ToString()] = new JObject()));
            grade[advIdx.ToString()] = Math.Max((int?)grade[advIdx.ToString()] ?? 0, Math.Min(stars, stage.GetClearPoint));
            area["getMyStarCount"] = area["levelGetStarCount"].Children<JProperty>().Sum(g => g.Value.Children<JProperty>().Sum(s => (int)s.Value));
            return reply;
        }

        void AddHeroExp(JObject hero, int exp)
        {
            HeroTableData table = hero == null ? null : Table<HeroTableData>.GetProperty((int)hero["hero_table_id"]);
            if (table == null)
                return;
            int level = (int)hero["level"], total = (int)hero["exp"] + exp;
            LevelTableData next;
            while (level < 30 + (int)hero["trans_level"] && (next = LevelTable.GetPropertyFromLevel(level + 1)) != null && total >= next.LevelUpExp[table.Grade - 1])
            {
                total -= next.LevelUpExp[table.Grade - 1];
                level++;
            }
            hero["level"] = level;
            hero["exp"] = total;
        }

        // exp is within the level; prevLevelExp / nextLevelExp are the last and the current level's NeedExp.
        void AddAccountExp(int exp)
        {
            JObject info = (JObject)User["accountInfo"];
            int level = (int)info["level"], total = (int)info["exp"] + exp;
            while (AccountLevelTable.GetAccountLevelData(level + 1) != null && total >= AccountLevelTable.GetAccountLevelData(level).NeedExp)
                total -= AccountLevelTable.GetAccountLevelData(level++).NeedExp;
            info["level"] = level;
            info["exp"] = total;
            info["prevLevelExp"] = AccountLevelTable.GetAccountLevelData(level - 1)?.NeedExp ?? 0;
            info["nextLevelExp"] = AccountLevelTable.GetAccountLevelData(level).NeedExp;
        }

        JObject Shard(int areaIndex, int useType, bool boss)
        {
            ShardTableData row = Table<ShardTableData>.GetProperty(areaIndex + 1);
            JObject shards = ((JArray)User["areaBossShard"]).OfType<JObject>().FirstOrDefault(s => (int)s["areaIndex"] == areaIndex);
            HeroTableData hero = boss ? Table<HeroTableData>.GetProperty(row?.BossID ?? 0) : Table<HeroTableData>.TableList.OrderBy(h => h.Grade).ThenBy(h => h.ID).FirstOrDefault();
            if (row == null || shards == null || hero == null)
                return Result((int)GetShardResult.kFail);
            if ((int)User["adv_clear_index"] < 101001)
                return Result((int)GetShardResult.kNoPlayAdv);
            string got = boss ? "getCountBoss" : "getCountNormal";
            if ((int)shards[got] >= (boss ? row.BossGetCount : row.MonsterGetCount))
                return Result((int)GetShardResult.kGetShardFull);
            if (Account.List("heroes").Count >= (int)HeroInven["hero_inven_count"])
                return Result((int)GetShardResult.kHeroInvenFull);
            int price = boss ? row.BossShardCount : row.MonsterShardCount;
            if (useType == 1)
            {
                if ((int)User["gem"] < row.GetJewelCount)
                    return Result((int)GetShardResult.kJuwelLack);
                User["gem"] = (int)User["gem"] - row.GetJewelCount;
            }
            else if ((int)shards["shardCount"] < price)
                return Result((int)GetShardResult.kShardLack);
            else
                shards["shardCount"] = (int)shards["shardCount"] - price;
            shards[got] = (int)shards[got] + 1;
            Account.List("heroes").Add(NewHero(hero.ID));
            return new JObject { ["result"] = (int)GetShardResult.kSuccess, ["heroId"] = hero.ID };
        }
    }
}
