// Stand-in for the game server's town, guardian, castle mission and town battle requests. The
// town is the account's "town" entry (TownObjectInfo's names, plus the stand-in's own make_time and
// build_end unix times), guardians its "guardians" list, the raid target its "rival" entry
// (S2C_Town_Battle_Start's names), the castle mission its "castle_mission" entry.
// Decided here by the simplest reading of the tables: a building makes MakeCount every MakeCycle
// (hundredths of a second) up to MakeKeep; saving moves that into its stock (save_point) up to
// MaxKeep; an upgrade costs UpMoneyCount of UpMoneyID and ends UpTime later on HighRankID, a cash
// upgrade costs UpJewelCount gems for the time left, a cancel gives the price back; a guardian
// level costs GuardianLevelTable's GradeCost, an upgrade UpGradeCost gold; raids and missions go
// against the "rival" town, won points go to the own buildings' stock, a mission gives its points.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        void TownHandlers()
        {
            On(PacketType.Town_Info, p => TownReply());
            On(PacketType.Town_Object_Update, p => TownReply());
            On(PacketType.Town_Object_Upgrade_Normal, p =>
            {
                JObject building = Building(Read<C2S_UpgradeTownObject>(p).uid);
                TownObjectTableData table = building == null ? null : Table<TownObjectTableData>.GetProperty((int)building["table_id"]);
                if (table == null || table.HighRankID == 0)
                    return Result((int)UpgradeTownObjectResult.kMaxLevel);
                if ((long?)building["build_end"] > 0)
                    return Result((int)UpgradeTownObjectResult.kAreadyUpgrade);
                if (!Pay(table.UpMoneyID, table.UpMoneyCount))
                    return Result((int)UpgradeTownObjectResult.kNotEnoughGold);
                building["build_end"] = Now + table.UpTime / 100;
                return TownReply();
            });
            On(PacketType.Town_Object_Upgrade_Cash, p =>
            {
                JObject building = Building(Read<C2S_ImmediateUpgradeTownObject>(p).uid);
                RefreshTown();
                if (building == null || (int)building["build_end_time_seconds"] <= 0)
                    return Result((int)ImmediateUpgradeTownObjectResult.kAlreadyCompleate);
                TownObjectTableData table = Table<TownObjectTableData>.GetProperty((int)building["table_id"]);
                int cost = (int)Math.Ceiling((int)building["build_end_time_seconds"] / (table.UpTime / 100.0f) * table.UpJewelCount);
                if ((int)User["gem"] < cost)
                    return Result((int)ImmediateUpgradeTownObjectResult.kNotEnoughGem);
                User["gem"] = (int)User["gem"] - cost;
                building["build_end"] = Now;
                return TownReply();
            });
            On(PacketType.Town_Object_Upgrade_Cancel, p =>
            {
                JObject building = Building(Read<C2S_TownObjectUpgradeCancel>(p).uid);
                RefreshTown();
                if (building == null || (long?)building["build_end"] > 0 == false)
                    return Result((int)TownObjectUpgradeCancelResult.kAlreadyCompleate);
                TownObjectTableData table = Table<TownObjectTableData>.GetProperty((int)building["table_id"]);
                AddItem(table.UpMoneyID, table.UpMoneyCount);
                building["build_end"] = 0;
                return TownReply();
            });
            On(PacketType.Town_Object_SavePoint, p =>
            {
                RefreshTown();
                foreach (JObject building in (Read<C2S_Town_Object_SavePoint>(p).uid ?? new int[0]).Select(Building).Where(b => b != null))
                {
                    TownObjectTableData table = Table<TownObjectTableData>.GetProperty((int)building["table_id"]);
                    building["save_point"] = Math.Min(table.MaxKeep, (int)building["save_point"] + (int)building["current_make_point"]);
                    building["current_make_point"] = 0;
                }
                return TownReply();
            });
            On(PacketType.Town_Object_Place, p =>
            {
                C2S_Town_Object_Place place = Read<C2S_Town_Object_Place>(p);
                for (int i = 0; place.uid != null && i < place.uid.Length && i < place.town_place_index.Length; i++)
                    if (Building(place.uid[i]) != null)
                        Building(place.uid[i])["town_place_index"] = place.town_place_index[i];
                return Result(0);
            });
            On(PacketType.Hero_Place, p =>
            {
                int[][] places = Read<C2S_Hero_Place>(p).hero_uids ?? new int[0][];
                foreach (JObject hero in Account.List("heroes").OfType<JObject>())
                    hero["town_object_seq"] = 0;
                for (int i = 0; i < places.Length; i++)
                {
                    JObject building = Buildings.FirstOrDefault(b => (int?)Table<TownObjectTableData>.GetProperty((int)b["table_id"])?.TownObjectType == i + 1);
                    foreach (JObject hero in (places[i] ?? new int[0]).Select(Hero).Where(h => h != null && building != null))
                        hero["town_object_seq"] = building["uid"];
                }
                return Result(0);
            });
            List(PacketType.Guardian_List, "guardian_list", "guardians");
            On(PacketType.Guardian_LevelUp, p =>
            {
                JObject guardian = Guardian(Read<C2S_Guardian_LevelUp>(p).table_id);
                GuardianTableData table = guardian == null ? null : Table<GuardianTableData>.GetProperty((int)guardian["table_id"]);
                GuardianLevelTableData level = guardian == null ? null : GuardianLevelTable.GetLevelData((int)guardian["level"]);
                if (table == null || level == null)
                    return Result(ServerError);
                if (!Pay(level.CostItemID, level.GradeCost[(GuardianTypeEnum)table.GuardianType][table.Grade - 1]))
                    return Result(1);
                guardian["level"] = (int)guardian["level"] + 1;
                return new S2C_Guardian_LevelUp { result = 0, level = (int)guardian["level"] };
            });
            On(PacketType.Guardian_Upgrade, p =>
            {
                JObject guardian = Guardian(Read<C2S_Guardian_Upgrade>(p).table_id);
                GuardianTableData table = guardian == null ? null : Table<GuardianTableData>.GetProperty((int)guardian["table_id"]);
                if (table == null || table.UpGradeID == 0)
                    return Result(ServerError);
                if (!Pay(1, table.UpGradeCost))
                    return Result(1);
                guardian["table_id"] = table.UpGradeID;
                return new S2C_Guardian_Upgrade { result = 0, table_id = table.UpGradeID };
            });
            Entry(PacketType.Castle_Mission_Info, "castle_mission");
            On(PacketType.Castle_Mission_Grade_Select, p =>
            {
                Mission["grade_id"] = Read<C2S_Castle_Mission_Grade_Select>(p).grade_id;
                return Result(0);
            });
            On(PacketType.Castle_Mission_Start, p =>
            {
                // try_count counts the day's tries; past PlunderMissionChallengeCount a try costs gems.
                if ((int)Mission["try_count"] >= Table<GlobalTableData>.GetProperty("PlunderMissionChallengeCount").Note
                    && !Pay(2, Table<GlobalTableData>.GetProperty("PlunderMissionBuyTicketCost").Note))
                    return Result(1);
                Mission["try_count"] = (int)Mission["try_count"] + 1;
                return Result(0);
            });
            On(PacketType.Castle_Mission_End, p =>
            {
                C2S_Castle_Mission_End end = Read<C2S_Castle_Mission_End>(p);
                int points = end.is_win ? end.mission_point : 0;
                int before = (int)Mission["myMissionPoint"];
                Mission["myMissionPoint"] = before + points;
                // The first reward step of the player's grade that the new total reaches is given.
                PlunderMissionGradeTableData grade = Table<PlunderMissionGradeTableData>.GetProperty((int)User["grade_table_id"]);
                PlunderMissionRewardTableData reward = grade == null ? null : Table<PlunderMissionRewardTableData>.DataList.FirstOrDefault(r =>
                    r.RewardGroup == grade.PlunderMissionRewardID && r.NeedMissionPoint > before && r.NeedMissionPoint <= before + points);
                if (reward != null)
                    AddItem(reward.RewardItemID, reward.RewardItemCount);
                return new S2C_Castle_Mission_End { result = 0, mission_point = points, total_mission_point = before + points,
                    reward_item_id = reward == null ? 0 : reward.RewardItemID, reward_item_count = reward == null ? 0 : reward.RewardItemCount };
            });
            On(PacketType.Town_Battle_Info, p => new S2C_Town_Battle_Info { result = 0, grade_table_id = (int)User["grade_table_id"] });
            On(PacketType.Town_Battle_History, p => new JObject { ["history_list"] = Account.List("town_battle_history").DeepClone() });
            On(PacketType.Town_Check_Attck, p => new S2C_Town_Check_Attck { result = 0 });
            foreach (PacketType start in new[] { PacketType.Town_Battle_Start, PacketType.Town_Battle_EnemmyChange, PacketType.Town_Daily_Battle_Start })
                On(start, p => RivalReply("result"));
            On(PacketType.Town_Battle_Revenge_Start, p =>
            {
                // A revenge is taken once: the attacker's history entries are marked.
                string uid = Read<C2S_Town_Battle_Revenge_Start>(p).target_user_uid;
                foreach (JObject h in Account.List("town_battle_history").OfType<JObject>().Where(h => (string)h["attacker_uid"] == uid))
                    h["is_revenge"] = true;
                return RivalReply("result");
            });
            On(PacketType.Town_Battle_PlayStart, p => Result(0));
            On(PacketType.Town_Daily_Battle_PlayStart, p => Result(0));
            On(PacketType.Town_Battle_End, p =>
            {
                C2S_Town_Battle_End end = Read<C2S_Town_Battle_End>(p);
                int[] points = end.is_win && end.get_points != null ? end.get_points : new int[0];
                foreach (JObject building in Buildings)
                {
                    TownObjectTableData table = Table<TownObjectTableData>.GetProperty((int)building["table_id"]);
                    if (table != null && (int)table.TownObjectType < points.Length)
                        building["save_point"] = Math.Min(table.MaxKeep, (int)building["save_point"] + points[(int)table.TownObjectType]);
                }
                int trophy = end.is_win ? (int)Rival["win_trophy"] : -(int)Rival["lose_trophy"];
                User["trophy"] = (int)(User["trophy"] ?? 0) + trophy;
                return new S2C_Town_Battle_End { result = 0, get_points = points, get_trophy = trophy, total_trophy = (int)User["trophy"], star_count = end.star_count };
            });
            On(PacketType.Town_Battle_UsePlacementHero, p => new S2C_Town_Battle_UsePlacementHero { result = 0, hero_uid = Read<C2S_Town_Battle_UsePlacementHero>(p).hero_uid });
            On(PacketType.Town_Daily_Battle_List, p => new JObject { ["result"] = 0, ["targets"] = new JArray(new JObject { ["user_uid"] = Rival["enemy_user_uid"], ["nickname"] = Rival["nickname"], ["level"] = Rival["level"], ["is_clear"] = false }) });
            // A refresh costs TownDailyBattleRefleshCost gems (result 1: too few).
            On(PacketType.Town_Daily_Battle_List_Reflesh, p => Pay(2, Table<GlobalTableData>.GetProperty("TownDailyBattleRefleshCost").Note)
                ? _handlers[PacketType.Town_Daily_Battle_List](p) : Result(1));
            On(PacketType.Town_Daily_Battle_Get_Reward, p => new S2C_Town_Daily_Battle_Get_Reward { result = 0 });
        }

        static long Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        JObject Town
        {
            get { return (JObject)(Account["town"] ?? (Account["town"] = new JObject())); }
        }

        JObject Rival
        {
            get { return (JObject)(Account["rival"] ?? (Account["rival"] = new JObject())); }
        }

        JObject Mission
        {
            get { return (JObject)(Account["castle_mission"] ?? (Account["castle_mission"] = new JObject { ["idx"] = 1, ["try_count"] = 3, ["myMissionPoint"] = 0 })); }
        }

        System.Collections.Generic.IEnumerable<JObject> Buildings
        {
            get { return ((JArray)(Town["town_objects"] ?? (Town["town_objects"] = new JArray()))).OfType<JObject>(); }
        }

        JObject Building(int uid)
        {
            return Buildings.FirstOrDefault(b => (int)b["uid"] == uid);
        }

        JObject Guardian(int tableId)
        {
            return Account.Find("guardians", tableId, "table_id");
        }

        /// <summary>Brings the town up to now: finished upgrades, made points, time left.</summary>
        void RefreshTown()
        {
            long now = Now;
            foreach (JObject building in Buildings)
            {
                long end = (long?)building["build_end"] ?? 0;
                TownObjectTableData table = Table<TownObjectTableData>.GetProperty((int)building["table_id"]);
                if (end > 0 && end <= now && table != null && table.HighRankID > 0)
                {
                    building["table_id"] = table.HighRankID;
                    building["build_end"] = end = 0;
                }
                building["build_end_time_seconds"] = (int)Math.Max(0, end - now);
                long made = (long?)building["make_time"] ?? now;
                if (table != null && table.MakeCycle > 0 && table.MakeCount > 0)
                {
                    long cycles = (now - made) * 100 / table.MakeCycle;
                    building["current_make_point"] = (int)Math.Min(table.MakeKeep, (int)building["current_make_point"] + cycles * table.MakeCount);
                    made += cycles * table.MakeCycle / 100;
                }
                building["make_time"] = made;
            }
        }

        JObject TownReply()
        {
            RefreshTown();
            JObject reply = (JObject)Town.DeepClone();
            reply["result"] = 0;
            return reply;
        }

        /// <summary>The raid target; a guild battle names its result field guild_battle_start_result.</summary>
        JObject RivalReply(string resultField)
        {
            JObject reply = (JObject)Rival.DeepClone();
            reply[resultField] = 0;
            reply["auth_key"] = Guid.NewGuid().ToString("N");
            return reply;
        }
    }
}
