// Stand-in for the game server's guild requests. The player's guild is the account's "guild" entry
// (S2C_Guild_Info's names), other guilds its "other_guilds" list, the guild battle its
// "guild_battle" entry (S2C_Guild_Battle_Town_Info's names), heroes sent to support guild members
// its "guild_support" entry (member uid to Dispatch_Hero list).
// Grades: 2 master, 1 sub-master, 0 member; a new guild costs GuildCreateCost gold; attendance
// gives the items of the GuildAttendRewardTable row of the new attend count. Decided here:
// joining a guild costs nothing; a master who names another master becomes a member; a guild
// battle is fought against the picked castle's owner in the "rival" town; a new guild has no battle
// record; guild skills are those the guild entry lists; every castle in a guild battle is at the
// first castle level; a guild battle request puts the battle in its kRequestIng phase.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>
        /// Registers the guild packet handlers, which read and change the account JSON through the
        /// Guild, Members, Member, Support and GuildBattle accessors below. Support and GuildBattle
        /// create their entries on first read, and the battle entry copies the guild name current
        /// at that moment. Guild_Join moves the chosen entry out of other_guilds into guild, and
        /// Guild_Create refuses a name that another guild already has. Guild_Support_Dispatch
        /// clears guild_dispatch_seq from the heroes a member held before it marks the new list, so
        /// a hero left out of the new list ends up unmarked. Guild_Battle_Town_Start stores
        /// RivalReply's auth key in the shared _authKey.
        /// </summary>
        void GuildHandlers()
        {
            On(PacketType.Guild_Info, p =>
            {
                if (Guild == null || Read<C2S_Guild_Info>(p).guild_id != (string)Guild["guild_id"])
                    return Result(1);
                JObject reply = (JObject)Guild.DeepClone();
                reply["result"] = 0;
                return reply;
            });
            On(PacketType.Guild_List, p => new JObject
            {
                ["result"] = 0,
                ["guild_list"] = new JArray(Account.List("other_guilds").Concat(Guild == null ? new JToken[0] : new JToken[] { Guild })
                    .Select(g => new JObject { ["guild_id"] = g["guild_id"], ["guild_name"] = g["guild_name"], ["guild_level"] = g["guild_level"], ["mark_id"] = g["mark_id"], ["member_count"] = ((JArray)g["members"] ?? new JArray()).Count })),
            });
            On(PacketType.Guild_Create, p =>
            {
                C2S_Guild_Create create = Read<C2S_Guild_Create>(p);
                if (Guild != null || Account.Find("other_guilds", create.guild_name, "guild_name") != null)
                    return Result(1);
                if (!Pay(1, Table<GlobalTableData>.GetProperty("GuildCreateCost").Note))
                    return Result(2);
                string id = "g" + Account.NewUid();
                Account["guild"] = new JObject
                {
                    ["guild_id"] = id, ["guild_name"] = create.guild_name, ["guild_level"] = 1, ["guild_exp"] = 0, ["mark_id"] = create.mark_id,
                    ["notice"] = string.Empty, ["my_grade"] = 2, ["attend_count"] = 0, ["is_attend"] = false, ["members"] = new JArray(Me(2)),
                };
                User["guild_id"] = id;
                return new S2C_Guild_Create { result = 0, guild_id = id };
            });
            On(PacketType.Guild_Join, p =>
            {
                JObject guild = Account.Find("other_guilds", Read<C2S_Guild_Join>(p).guild_id, "guild_id");
                if (Guild != null || guild == null)
                    return Result(1);
                guild.Remove();
                guild["my_grade"] = 0;
                ((JArray)(guild["members"] ?? (guild["members"] = new JArray()))).Add(Me(0));
                Account["guild"] = guild;
                User["guild_id"] = guild["guild_id"];
                return new S2C_Guild_Join { result = 0, guild_id = (string)guild["guild_id"] };
            });
            On(PacketType.Guild_Attend, p =>
            {
                if (Guild == null || (bool)Guild["is_attend"])
                    return Result(1);
                Guild["is_attend"] = true;
                Guild["attend_count"] = (int)Guild["attend_count"] + 1;
                GuildAttendRewardData reward = GuildUI.GetAttendReward((int)Guild["attend_count"]);
                foreach ((int item, int count) in reward == null ? new (int, int)[0] : new[] { (reward.Item_ID1, reward.Item_Count1), (reward.Item_ID2, reward.Item_Count2), (reward.Item_ID3, reward.Item_Count3) })
                    if (item > 0)
                        AddItem(item, count);
                return new S2C_Guild_Attend { result = 0, attend_count = (int)Guild["attend_count"] };
            });
            On(PacketType.Guild_Member_Appoint, p =>
            {
                C2S_Guild_Member_Appoint appoint = Read<C2S_Guild_Member_Appoint>(p);
                JObject member = Member(appoint.user_uid);
                if (member == null || (int)Guild["my_grade"] != 2)
                    return Result(1);
                member["grade"] = appoint.grade;
                if (appoint.grade == 2)
                    Guild["my_grade"] = Member((string)Account["login"]["userID"])["grade"] = 0;
                return Result(0);
            });
            On(PacketType.Guild_Skill, p => new JObject { ["result"] = 0, ["guildBuff"] = Guild?["guildBuff"]?.DeepClone() ?? new JArray() });
            On(PacketType.Guild_Support_Info, p => new JObject
            {
                ["members"] = new JArray(Members.Select(m =>
                {
                    JArray heroes = (JArray)Support[(string)m["user_uid"]] ?? new JArray();
                    return new JObject
                    {
                        ["member_uid"] = m["user_uid"], ["member_name"] = m["nickname"], ["member_hero_tid"] = m["rep_chr_table_id"], ["member_hero_trans"] = 0,
                        ["dispatch_building"] = m["dispatch_building"] ?? 0, ["dispatch_cnt"] = heroes.Count, ["heroes"] = heroes.DeepClone(),
                    };
                })),
            });
            On(PacketType.Guild_Support_Dispatch, p =>
            {
                C2S_Guild_Support_Dispatch dispatch = Read<C2S_Guild_Support_Dispatch>(p);
                if (Member(dispatch.member_uid) == null)
                    return Result(1);
                // A sent hero is marked (HeroInfo.guild_dispatch_seq 1: guild support) until it is recalled.
                foreach (JToken sent in (JArray)Support[dispatch.member_uid] ?? new JArray())
                    Hero((int)sent["hero_uid"])?.Remove("guild_dispatch_seq");
                Support[dispatch.member_uid] = new JArray((dispatch.dispatch_datas ?? new C2S_Guild_Support_Dispatch.DispatchData[0]).Select(d => Hero(d.dispatch_hero_uid)).Where(h => h != null)
                    .Select(h => new JObject { ["hero_uid"] = h["uid"], ["hero_tid"] = h["hero_table_id"], ["trans"] = h["trans_level"], ["dispatch_member_uid"] = Account["login"]["userID"], ["dispatch_member_name"] = User["nickname"], ["remain_time"] = 0 }));
                foreach (JToken sent in (JArray)Support[dispatch.member_uid])
                    Hero((int)sent["hero_uid"])["guild_dispatch_seq"] = 1;
                return Result(0);
            });
            On(PacketType.Guild_Support_Building, p =>
            {
                JObject me = Member((string)Account["login"]["userID"]);
                if (me == null)
                    return Result(1);
                me["dispatch_building"] = Read<C2S_Guild_Support_Building>(p).building_uid;
                return Result(0);
            });
            On(PacketType.Guild_Battle_Town_Info, p => (JObject)GuildBattle.DeepClone());
            On(PacketType.Guild_Battle_Town_Request, p =>
            {
                if (Guild == null)
                    return Result((int)GuildBattleRequestResult.kFail);
                if ((int)Guild["my_grade"] != 2)
                    return Result(3);
                GuildBattle["guild_battle_state"] = (int)GuildBattleState.kRequestIng;
                return Result((int)GuildBattleRequestResult.kSuccess);
            });
            On(PacketType.Guild_Battle_Town_Member_List, p => new JObject
            {
                ["guild_member_list_slot"] = new JArray(Members.Select(m => new JObject
                {
                    ["user_uid"] = m["user_uid"], ["nickname"] = m["nickname"], ["rep_chr_table_id"] = m["rep_chr_table_id"], ["guild_myGrade"] = m["grade"],
                    ["my_attack_count"] = m["attack_count"] ?? 0, ["my_star_count"] = m["star_count"] ?? 0, ["last_connect_time"] = m["last_connect_time"],
                })),
            });
            On(PacketType.Guild_Battle_Town_Deploy_List, p =>
            {
                JObject guild = Account.Find("other_guilds", Read<C2S_Guild_Battle_Town_Deploy_List>(p).guild_id, "guild_id") ?? Guild;
                return new JObject
                {
                    ["guild_map_list_slot"] = new JArray(((JArray)guild["members"]).Select((m, i) => new JObject
                    {
                        ["index"] = i, ["user_uid"] = m["user_uid"], ["guild_id"] = guild["guild_id"], ["nickname"] = m["nickname"], ["star_count"] = m["star_count"] ?? 0,
                        ["hero_night_level"] = Table<TownObjectTableData>.DataList.First(t => t.TownObjectType == TownObjectTypeEnum.kCastle).ID,
                    })),
                };
            });
            On(PacketType.Guild_Battle_Town_Start, p =>
            {
                // my_battle_count counts the attacks made, up to GuildAttackCount.
                if ((int)GuildBattle["my_battle_count"] >= Table<GlobalTableData>.GetProperty("GuildAttackCount").Note)
                    return new JObject { ["guild_battle_start_result"] = (int)GuildBattleStartResult.kAttackCountOver };
                C2S_Guild_Battle_Town_Start start = Read<C2S_Guild_Battle_Town_Start>(p);
                JObject castle = ((JArray)Account.Find("other_guilds", start.guild_id, "guild_id")?["members"])?.OfType<JObject>().FirstOrDefault(m => (string)m["user_uid"] == start.user_id);
                if (castle == null)
                    return new JObject { ["guild_battle_start_result"] = (int)GuildBattleStartResult.kNotFoundEnemy };
                JObject reply = RivalReply("guild_battle_start_result");
                _authKey = (string)reply["auth_key"];
                reply["nickname"] = castle["nickname"];
                reply["star_count"] = castle["star_count"] ?? 0;
                reply["support_hero"] = new JArray();
                return reply;
            });
            On(PacketType.Guild_Battle_Town_PlayStart, p =>
            {
                GuildBattle["my_battle_count"] = (int)GuildBattle["my_battle_count"] + 1;
                return Result(0);
            });
            On(PacketType.Guild_Battle_Town_End, p =>
            {
                C2S_Town_Battle_End end = Read<C2S_Town_Battle_End>(p);
                GuildBattle["my_star_count"] = (int)GuildBattle["my_star_count"] + end.star_count;
                GuildBattle["my_guild_star_count"] = (int)GuildBattle["my_guild_star_count"] + end.star_count;
                return new S2C_Town_Battle_End { result = 0, get_points = new int[0], star_count = end.star_count };
            });
            On(PacketType.Guild_Battle_Town_Reward, p => GuildBattle["reward"]?.DeepClone() ?? new JObject { ["battle_result"] = (int)GuildBattleResult.kNone });
        }

        JObject Guild
        {
            get { return Account["guild"] as JObject; }
        }

        System.Collections.Generic.IEnumerable<JObject> Members
        {
            get { return Guild == null ? new JObject[0] : ((JArray)Guild["members"] ?? new JArray()).OfType<JObject>(); }
        }

        JObject Member(string uid)
        {
            return Members.FirstOrDefault(m => (string)m["user_uid"] == uid);
        }

        JObject Support
        {
            get { return (JObject)(Account["guild_support"] ?? (Account["guild_support"] = new JObject())); }
        }

        JObject GuildBattle
        {
            get
            {
                return (JObject)(Account["guild_battle"] ?? (Account["guild_battle"] = new JObject
                {
                    ["my_guild_name"] = Guild?["guild_name"], ["my_guild_star_count"] = 0, ["my_guild_battle_count"] = 0, ["enemy_guild_id"] = string.Empty,
                    ["enemy_guild_name"] = string.Empty, ["enemy_guild_star_count"] = 0, ["enemy_guild_battle_count"] = 0, ["my_star_count"] = 0,
                    ["my_battle_count"] = 0, ["fight_limit_time"] = 0, ["guild_battle_state"] = 0,
                }));
            }
        }

        /// <summary>The player as a guild member of the given grade.</summary>
        JObject Me(int grade)
        {
            return new JObject
            {
                ["user_uid"] = Account["login"]["userID"], ["nickname"] = User["nickname"], ["grade"] = grade, ["level"] = User["accountInfo"]["level"],
                ["rep_chr_table_id"] = Hero((int)HeroInven["leader_uid"])?["hero_table_id"] ?? 0, ["last_connect_time"] = 0,
            };
        }
    }
}
