// Stand-in for the game server's hero requests. Heroes are the account's "heroes" list (HeroInfo's
// wire names), parties and counts its "hero_inven" entry (S2C_HeroInven's names).
// Decided here by the simplest reading of the tables: enchant adds, per material hero, the EXP its
// HeroEnchantEXPInfo row gives at its enchant step, and the base hero steps up while its enchant
// EXP reaches the HeroEnchantLevelInfo row's need; a mix or a remix gives the first hero (by table
// id) of the next grade, an evolution the HeroEvolutionTable row's EvolutionHeroID; a random
// level is one level up; a skill upgrade one grade up for the GlobalTable's HeroSkillUpgradeHeart
// hearts; a transcendence raises the max level by the HeroTranscendence row's gain for the material
// (grade 6 or 7), up to GlobalTable MaxTransLevel, for the HeroTranscendencePrice of the base hero.
// A hero carries each skill of its HeroTable row, at its first level (1) until upgraded; an evolved
// hero keeps the grades it had.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        void HeroHandlers()
        {
            On(PacketType.Hero_Inven, p =>
            {
                JObject inven = (JObject)HeroInven.DeepClone();
                foreach (JObject hero in Account.List("heroes").OfType<JObject>())
                    hero["skill_enchant_list"] = Skills(hero);
                inven["hero"] = Account.List("heroes").DeepClone();
                return inven;
            });
            On(PacketType.Hero_Skill_Order_List, p => new JObject { ["hero_skill_order_list"] = Account.List("skill_orders").DeepClone() });
            On(PacketType.Hero_Team, p =>
            {
                C2S_Hero_Team team = Read<C2S_Hero_Team>(p);
                if (team.party != null)
                    HeroInven["party"] = JArray.FromObject(team.party);
                HeroInven["selectPartyNumber"] = team.team;
                return new JObject { ["team"] = team.team, ["party"] = HeroInven["party"] };
            });
            On(PacketType.Town_Object_Team, p =>
            {
                HeroInven["plunder_party"] = JArray.FromObject(Read<C2S_Hero_Town_Object_Team>(p).party);
                return new JObject { ["result"] = 0, ["party"] = HeroInven["plunder_party"] };
            });
            On(PacketType.Pvp_Team_team, p =>
            {
                HeroInven["teamBattle_party"] = JArray.FromObject(Read<C2S_Pvp_Team_Member_Change>(p).teamMember);
                return Result(0);
            });
            On(PacketType.Hero_Leader, p =>
            {
                HeroInven["leader_uid"] = Read<C2S_Hero_Leader>(p).leader_uid;
                return Result(0);
            });
            On(PacketType.Hero_Lock, p =>
            {
                C2S_Hero_Lock lockHero = Read<C2S_Hero_Lock>(p);
                JObject hero = Hero(lockHero.hero_uid);
                if (hero == null)
                    return Result(1);
                hero["is_lock"] = lockHero.is_lock;
                return new S2C_Hero_Lock { result = 0, is_lock = lockHero.is_lock };
            });
            On(PacketType.Hero_Sell_Series, p =>
            {
                C2S_Hero_Sell_Series sell = Read<C2S_Hero_Sell_Series>(p);
                if (sell.hero_uids.Any(uid => Hero(uid) == null))
                    return Result(ServerError);
                RemoveHeroes(sell.hero_uids);
                User["gold"] = (int)User["gold"] + sell.sell_price;
                return Result(0);
            });
            On(PacketType.Hero_Inven_Extend, p =>
            {
                // The next step after the purchases made, by the stand-in's own count.
                JObject info = (JObject)User["accountInfo"];
                HeroItemInvenTableData row = Table<HeroItemInvenTableData>.GetProperty((int)info["HeroInvenBuyCount"] + 1);
                if (row == null)
                    return Result(ServerError);
                if (!Pay(row.CostItemID, row.CostItemCount))
                    return Result(1);
                HeroInven["hero_inven_count"] = (int)HeroInven["hero_inven_count"] + row.Add_Inven;
                info["heroInvenCount"] = (int)info["heroInvenCount"] + row.Add_Inven;
                info["HeroInvenBuyCount"] = row.ID;
                return Result(0);
            });
            On(PacketType.Hero_Enchant, p =>
            {
                C2S_Hero_Enchant enchant = Read<C2S_Hero_Enchant>(p);
                JObject hero = Hero(enchant.base_uid);
                if (hero == null)
                    return Result(1);
                if (enchant.material_uids == null || enchant.material_uids.Any(uid => Hero(uid) == null))
                    return Result(3);
                HeroTableData table = Table<HeroTableData>.GetProperty((int)hero["hero_table_id"]);
                int step = (int)hero["enchant"], exp = (int)hero["enchant_exp"], price = 0;
                foreach (int uid in enchant.material_uids)
                {
                    // Each material is paid at the step reached before it (HeroEnchantLevelInfoTable's Price).
                    price += HeroEnchantLevelInfoTable.EnchantPrice(table.Grade, Math.Min(step, 10));
                    exp += EnchantExpOf(Hero(uid));
                    HeroEnchantLevelInfoTableData need;
                    while (step < 10 && (need = Table<HeroEnchantLevelInfoTableData>.TableList.Find(r => r.HeroGrade == table.Grade && r.EnchantStep == step)) != null
                           && need.EnchantNeedEXP > 0 && exp >= need.EnchantNeedEXP)
                    {
                        exp -= need.EnchantNeedEXP;
                        step++;
                    }
                }
                if ((int)User["gold"] < price)
                    return Result(7);
                User["gold"] = (int)User["gold"] - price;
                hero["enchant"] = step;
                hero["enchant_exp"] = exp;
                RemoveHeroes(enchant.material_uids);
                return new JObject
                {
                    ["result"] = 0, ["base_uid"] = enchant.base_uid, ["enchant"] = step, ["enchant_exp"] = exp,
                    ["remove_material_uids"] = JArray.FromObject(enchant.material_uids), ["skill_enchant_list"] = Skills(hero),
                };
            });
            On(PacketType.Hero_Mix, p =>
            {
                C2S_Hero_Mix mix = Read<C2S_Hero_Mix>(p);
                JObject hero = MixResult(mix.uidBase, 1);
                if (hero == null || Hero(mix.uidMaterial) == null)
                    return Result(ServerError);
                RemoveHeroes(new[] { mix.uidBase, mix.uidMaterial });
                Account.List("heroes").Add(hero);
                return new JObject { ["result"] = 0, ["hero"] = hero.DeepClone() };
            });
            On(PacketType.Hero_Mix_Ok, p => Result(0));
            On(PacketType.Hero_Mix_Continue, p =>
            {
                int first = Read<C2S_Hero_Mix_Continue>(p).uid_first;
                JObject hero = MixResult(first, 0);
                if (hero == null || !Pay(2, Table<GlobalTableData>.GetProperty("HeroMixAgainCount")?.Note ?? 300))
                    return Result(ServerError);
                Account.List("heroes").Add(hero);
                return new JObject { ["result"] = 0, ["hero"] = hero.DeepClone() };
            });
            On(PacketType.Hero_Mix_Continue_Data, p => new JObject());
            On(PacketType.Hero_Mix_Confirm, p =>
            {
                C2S_Hero_Mix_Confirm confirm = Read<C2S_Hero_Mix_Confirm>(p);
                RemoveHeroes(new[] { confirm.uid_remove });
                JObject hero = Hero(confirm.uid_confirm);
                return hero == null ? Result(ServerError) : new JObject { ["result"] = 0, ["skill_enchant_list"] = Skills(hero) };
            });
            On(PacketType.Hero_Evolution, p =>
            {
                int[] uids = Read<C2S_Hero_Evolution>(p).evolution_uids;
                JObject hero = uids == null ? null : Hero(uids[0]);
                HeroEvolutionTableData evolution = hero == null ? null : Table<HeroEvolutionTableData>.GetProperty((int)hero["hero_table_id"]);
                HeroTableData next = evolution == null ? null : Table<HeroTableData>.GetProperty(evolution.EvolutionHeroID);
                if (next == null || uids.Any(uid => Hero(uid) == null))
                    return Result(ServerError);
                HeroEvolutionConditionTableData condition = Table<HeroEvolutionConditionTableData>.GetProperty(Table<HeroTableData>.GetProperty((int)hero["hero_table_id"]).Grade);
                if (!Pay(1, condition == null ? 0 : condition.Price))
                    return Result(ServerError);
                RemoveHeroes(uids.Skip(1));
                hero["hero_table_id"] = next.ID;
                hero["level"] = 1;
                hero["exp"] = 0;
                hero["skill_enchant_list"] = Skills(hero);
                return new JObject { ["result"] = 0, ["uid"] = uids[0], ["table_id"] = next.ID, ["skill_enchant_list"] = Skills(hero) };
            });
            On(PacketType.Hero_RandomLv, p =>
            {
                JObject hero = Hero(Read<C2S_Hero_RandomLv>(p).uid);
                if (hero == null || !Pay(2, Table<GlobalTableData>.GetProperty("HeroRandomLvPrice")?.Note ?? 0))
                    return Result(ServerError);
                hero["level"] = Math.Min((int)hero["level"] + 1, 30 + (int)hero["trans_level"]);
                hero["exp"] = 0;
                return new JObject { ["result"] = 0, ["uid"] = hero["uid"], ["level"] = hero["level"], ["exp"] = 0 };
            });
            On(PacketType.Hero_Skill_Change, p =>
            {
                C2S_Hero_Skill_Change change = Read<C2S_Hero_Skill_Change>(p);
                JObject hero = Hero(change.uid);
                if (hero == null)
                    return Result(ServerError);
                JArray orders = Account.List("skill_orders");
                JToken old = orders.FirstOrDefault(o => (int)o["hero_table_id"] == (int)hero["hero_table_id"]);
                if (old != null)
                    old.Remove();
                orders.Add(new JObject
                {
                    ["hero_table_id"] = hero["hero_table_id"],
                    ["skill_order_info_list"] = new JArray(change.skill_ids.Select((id, i) => new JObject { ["skill_id"] = id, ["skill_idx"] = i + 1 })),
                });
                return Result(0);
            });
            On(PacketType.Hero_Skill_Upgrade, p =>
            {
                C2S_Hero_Skill_Upgrade upgrade = Read<C2S_Hero_Skill_Upgrade>(p);
                JObject hero = Hero(upgrade.hero_uid);
                if (hero == null)
                    return Result(ServerError);
                JObject skills = Skills(hero);
                int grade = (skills.Value<int?>(upgrade.skill_table_id.ToString()) ?? 0) + 1;
                SkillInfoTableData skill = Table<SkillInfoTableData>.GetProperty(upgrade.skill_table_id);
                if (skill == null || grade > skill.SkillMaxLevel)
                    return Result((int)HeroSkillUpgradeResult.kMaxGrade);
                if (!Pay(4, Table<GlobalTableData>.GetProperty("HeroSkillUpgradeHeart").Note))
                    return Result((int)HeroSkillUpgradeResult.kNotEnoughHeart);
                skills[upgrade.skill_table_id.ToString()] = grade;
                hero["skill_enchant_list"] = skills;
                return new S2C_Hero_Skill_Upgrade { result = 0, skill_table_id = upgrade.skill_table_id, skill_grade = grade };
            });
            On(PacketType.Hero_Trans_Level, p =>
            {
                C2S_Hero_TransLevel trans = Read<C2S_Hero_TransLevel>(p);
                JObject hero = Hero(trans.uid_base_hero), material = Hero(trans.uid_material_hero);
                if (hero == null || material == null)
                    return Result(ServerError);
                HeroTableData table = Table<HeroTableData>.GetProperty((int)hero["hero_table_id"]), by = Table<HeroTableData>.GetProperty((int)material["hero_table_id"]);
                HeroTranscendenceTableData row = Table<HeroTranscendenceTableData>.GetProperty(table.ID);
                int max = Table<GlobalTableData>.GetProperty("MaxTransLevel").Note - 30;
                if (row == null)
                    return Result(4);
                if ((int)hero["trans_level"] >= max)
                    return Result(6);
                if (by.Grade < 6)
                    return Result(7);
                HeroTranscendencePriceTableData price = HeroTranscendencePriceTable.GetProperty(table.Grade, (int)hero["level"]);
                if (price != null && !Pay(price.UseItem, price.ItemCount))
                    return Result(1);
                int up = by.Grade == 6 ? (row.SameGrade6HeroID == by.ID ? row.MaxLevelUp_2 : row.OtherGrade6MaxLevelUp)
                    : row.SameGrade7HeroID == by.ID ? row.MaxLevelUp_1 : row.OtherGrade7MaxLevelUp;
                RemoveHeroes(new[] { trans.uid_material_hero });
                hero["trans_level"] = Math.Min((int)hero["trans_level"] + up, max);
                return new S2C_Hero_TransLevel { result = 0, uid_base_hero = trans.uid_base_hero, trans_level = (int)hero["trans_level"] };
            });
            On(PacketType.Book_Hero_Info, p => new JObject
            {
                ["hero_data"] = new JArray(Account.List("book").Concat(Account.List("heroes").Select(h => new JObject { ["id"] = h["hero_table_id"], ["createTime"] = h["create_time"] ?? 0 }))
                    .GroupBy(b => (int)b["id"]).Select(g => g.First())),
            });
        }

        JObject HeroInven
        {
            get { return (JObject)(Account["hero_inven"] ?? (Account["hero_inven"] = new JObject())); }
        }

        JObject Hero(int uid)
        {
            return Account.Find("heroes", uid);
        }

        JObject NewHero(int tableId)
        {
            JObject hero = new JObject
            {
                ["uid"] = Account.NewUid(), ["hero_table_id"] = tableId, ["level"] = 1, ["exp"] = 0, ["enchant"] = 0,
                ["enchant_exp"] = 0, ["trans_level"] = 0, ["is_lock"] = 0, ["create_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            };
            hero["skill_enchant_list"] = Skills(hero);
            return hero;
        }

        /// <summary>Removes heroes, their places in parties and the equipment they wore.</summary>
        void RemoveHeroes(System.Collections.Generic.IEnumerable<int> uids)
        {
            foreach (int uid in uids.ToList())
            {
                JObject hero = Hero(uid);
                if (hero != null)
                    hero.Remove();
                foreach (JObject equip in Account.List("equips").OfType<JObject>().Where(e => (int?)e["equip_hero_uid"] == uid))
                    equip["equip_hero_uid"] = 0;
                foreach (string party in new[] { "party", "plunder_party", "teamBattle_party" })
                    foreach (JValue member in ((JContainer)HeroInven[party] ?? new JArray()).Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.Integer && (int)v == uid))
                        member.Value = 0;
            }
        }

        /// <summary>A new hero of the base hero's grade plus up, the first of that grade by table id.</summary>
        JObject MixResult(int baseUid, int up)
        {
            JObject hero = Hero(baseUid);
            HeroTableData table = hero == null ? null : Table<HeroTableData>.GetProperty((int)hero["hero_table_id"]);
            HeroTableData next = table == null ? null : Table<HeroTableData>.TableList.Where(r => r.Grade == table.Grade + up && r.ID != table.ID).OrderBy(r => r.ID).FirstOrDefault();
            return next == null ? null : NewHero(next.ID);
        }

        int EnchantExpOf(JObject material)
        {
            HeroTableData table = Table<HeroTableData>.GetProperty((int)material["hero_table_id"]);
            HeroEnchantEXPInfoTableData row = table == null ? null : Table<HeroEnchantEXPInfoTableData>.TableList.Find(r => r.HeroGrade == table.Grade && r.MaterialType == table.MaterialType);
            int step = (int)material["enchant"];
            return row != null && step < row.EnchantSetps_EXP.Length ? row.EnchantSetps_EXP[step] : 0;
        }

        /// <summary>The hero's skill grades; a skill of its table row that it holds none of is at its first level.</summary>
        JObject Skills(JObject hero)
        {
            JObject skills = (JObject)hero["skill_enchant_list"]?.DeepClone() ?? new JObject();
            HeroTableData table = Table<HeroTableData>.GetProperty((int)hero["hero_table_id"]);
            for (int i = 0; table != null && i < table.SkillCount; i++)
                if (table.SkillID[i] > 0 && skills[table.SkillID[i].ToString()] == null)
                    skills[table.SkillID[i].ToString()] = 1;
            return skills;
        }

        /// <summary>Takes the price of an action priced in an item (gold and gems included).</summary>
        bool Pay(int itemId, int count)
        {
            string field = UserField(itemId);
            if ((field == null ? ItemCount(itemId) : (int)(User[field] ?? 0)) < count)
                return false;
            AddItem(itemId, -count);
            return true;
        }
    }
}
