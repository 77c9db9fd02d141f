// Stand-in for the game server's item, equipment and costume requests ("items", "equips",
// "costumes" in the account; gold and gems are the user info's gold and gem).
// Decided here by the simplest reading of the tables: an equipment enchant always succeeds, to the
// EquipItemEnchantTable row's Enchant_Step, its main option growing by EquipItemMainOptionTable's
// step, for the row's Gold; an option change keeps the options (the draw is the real server's);
// selling equipment gives nothing (the tables price none); item making always makes the recipe's
// MakeItem_ID from its materials; a hero pick gives the picked hero. Materials are the stock
// (save_point) of the town building that makes them.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>
        /// Registers the item, equipment and costume request handlers, each of which reads or
        /// changes the account's JSON objects and answers with a result code, an object, or deep
        /// copies of lists and entries. An enchant looks up the base equipment, the material and
        /// its enchant row before it spends gold, and clones the old equipment before changing it,
        /// so the reply holds both the before and the after states. Item making checks every
        /// material slot whose id is above zero before it takes any, so a shortfall leaves the
        /// stock unchanged. ItemCount and AddItem look for an item first in the user info fields
        /// for gold, gems, keys and hearts, then in the town building that makes it, and then in
        /// the stacked items, where AddItem removes a stack once it reaches zero. Give adds heroes
        /// and equipment one per count, but it calls AddItem only once for items, with the full
        /// count.
        /// </summary>
        void ItemHandlers()
        {
            List(PacketType.Item_Inven, "item", "items");
            List(PacketType.Equip_Inven, "equip", "equips");
            Entry(PacketType.Costume_Inven, "costumes");
            On(PacketType.Equip_Enchant, p =>
            {
                C2S_Equip_Enchant enchant = Read<C2S_Equip_Enchant>(p);
                JObject equip = Equip(enchant.base_uid), material = Equip(enchant.material_uid);
                EquipItemTableData table = equip == null ? null : Table<EquipItemTableData>.GetProperty((int)equip["table_id"]);
                EquipItemTableData materialTable = material == null ? null : Table<EquipItemTableData>.GetProperty((int)material["table_id"]);
                EquipItemEnchantTableData row = table == null || materialTable == null ? null : EquipItemEnchantTable.GetAfterEnchantValue(table.Star, (int)equip["enchant"], materialTable.Star);
                if (row == null)
                    return Result(ServerError);
                if ((int)User["gold"] < row.Gold)
                    return Result(2);
                User["gold"] = (int)User["gold"] - row.Gold;
                JObject old = (JObject)equip.DeepClone();
                equip["main_option_value"] = (int)equip["main_option_value"] + EquipItemMainOptionTable.GetAfterEnchantValue(table.Star, (int)equip["enchant"],
                    (EquipEnum.Rarity)(int)equip["equip_rarity"], (EquipEnum.Place)table.SlotNumber, (OptionTypeEnum)(int)equip["main_option"]);
                equip["enchant"] = row.Enchant_Step;
                material.Remove();
                return new JObject { ["result"] = 0, ["oldEquip"] = old, ["equip"] = equip.DeepClone() };
            });
            On(PacketType.Equip_Inven_Extend, p =>
            {
                C2S_Equip_Inven_Extend extend = Read<C2S_Equip_Inven_Extend>(p);
                EquipItemInvenTableData row = Table<EquipItemInvenTableData>.GetProperty(extend.inven_id);
                if (row == null)
                    return Result((int)S2C_Equip_Inven_Extend.ResultType.ERROR_EXTEND_MAX);
                if (!Pay(row.CostItemID, row.CostItemCount))
                    return Result((int)S2C_Equip_Inven_Extend.ResultType.ERROR_NOT_ENOUGH_GEM);
                JObject info = (JObject)User["accountInfo"];
                info["EquipInvenCount"] = (int)info["EquipInvenCount"] + row.Add_Inven;
                info["EquipInvenBuyCount"] = row.ID;
                return Result(0);
            });
            On(PacketType.Equip_Hero_AutoEquip, p =>
            {
                C2S_Equip_Hero_AutoEquip wear = Read<C2S_Equip_Hero_AutoEquip>(p);
                foreach (int uid in wear.equip_uids ?? new int[0])
                {
                    JObject equip = Equip(uid);
                    EquipItemTableData table = equip == null ? null : Table<EquipItemTableData>.GetProperty((int)equip["table_id"]);
                    if (table == null)
                        continue;
                    foreach (JObject worn in Account.List("equips").OfType<JObject>().Where(e => (int)e["equip_hero_uid"] == wear.hero_uid))
                        if (Table<EquipItemTableData>.GetProperty((int)worn["table_id"])?.SlotNumber == table.SlotNumber)
                            worn["equip_hero_uid"] = 0;
                    equip["equip_hero_uid"] = wear.hero_uid;
                }
                return Result(0);
            });
            On(PacketType.Equip_Hero_UnEquip, p =>
            {
                C2S_Equip_Hero_UnEquip takeOff = Read<C2S_Equip_Hero_UnEquip>(p);
                foreach (JObject equip in (takeOff.equip_uids ?? new int[0]).Select(Equip).Where(e => e != null && (int)e["equip_hero_uid"] == takeOff.hero_uid))
                    equip["equip_hero_uid"] = 0;
                return Result(0);
            });
            On(PacketType.Equip_Lock, p =>
            {
                C2S_Equip_Lock lockEquip = Read<C2S_Equip_Lock>(p);
                JObject equip = Equip(lockEquip.uid);
                if (equip == null)
                    return Result(ServerError);
                equip["is_lock"] = lockEquip.is_lock;
                return new S2C_Equip_Lock { result = 0, uid = lockEquip.uid, is_lock = lockEquip.is_lock };
            });
            On(PacketType.Equip_Option_Change, p =>
            {
                JObject equip = Equip(Read<C2S_Equip_Option_Change>(p).uid);
                return equip == null ? Result(ServerError) : new JObject { ["result"] = 0, ["oldEquip"] = equip.DeepClone(), ["equip"] = equip.DeepClone() };
            });
            On(PacketType.Equip_Sell, p =>
            {
                int[] uids = Read<C2S_Equip_Sell>(p).uids ?? new int[0];
                if (uids.Any(uid => Equip(uid) == null))
                    return Result(ServerError);
                foreach (int uid in uids)
                    Equip(uid).Remove();
                return new S2C_Equip_Sell { result = 0, uids = uids };
            });
            On(PacketType.Equip_Sell_One, p =>
            {
                int uid = Read<C2S_Equip_Sell_One>(p).uid;
                JObject equip = Equip(uid);
                if (equip == null)
                    return Result(ServerError);
                equip.Remove();
                return new S2C_Equip_Sell_One { result = 0, uid = uid };
            });
            On(PacketType.Town_Object_Make, p =>
            {
                MakeItemTableData recipe = Table<MakeItemTableData>.GetProperty(Read<C2S_MakeItem>(p).make_item_table_id);
                if (recipe == null)
                    return Result((int)MakeItemResult.kFail);
                int[][] materials = { new[] { recipe.Material_ID1, recipe.Material_Count1 }, new[] { recipe.Material_ID2, recipe.Material_Count2 }, new[] { recipe.Material_ID3, recipe.Material_Count3 } };
                if (materials.Any(m => m[0] > 0 && ItemCount(m[0]) < m[1]))
                    return Result((int)MakeItemResult.kNotEnoughMaterials);
                foreach (int[] m in materials.Where(m => m[0] > 0))
                    AddItem(m[0], -m[1]);
                AddEquip(recipe.MakeItem_ID);
                return new S2C_MakeItem { result = 0, make_item_table_id = recipe.MakeItem_ID, table_type = (int)MailUI.TableType.kEquip };
            });
            On(PacketType.Select_Hero, p =>
            {
                C2S_Select_Hero select = Read<C2S_Select_Hero>(p);
                SelectPluckTableData row = Table<SelectPluckTableData>.GetProperty(select.table_id);
                if (row == null || select.select_hero_idx < 0 || select.select_hero_idx >= row._SelectItemIDs.Length)
                    return Result((int)ERROR_CODE.HACKING_DETECTED);
                if (Account.List("heroes").Count >= (int)HeroInven["hero_inven_count"])
                    return Result((int)ERROR_CODE.INVENTORY_OVER);
                Account.List("heroes").Add(NewHero(row._SelectItemIDs[select.select_hero_idx]));
                return new S2C_Select_Hero { result = (int)ERROR_CODE.OK };
            });
        }

        /// <summary>A request answered with an account list under the reply's field name.</summary>
        void List(PacketType type, string field, string key)
        {
            On(type, p => new JObject { ["result"] = 0, [field] = Account.List(key).DeepClone() });
        }

        /// <summary>A request answered with an account entry, whose fields are the reply's.</summary>
        void Entry(PacketType type, string key)
        {
            On(type, p =>
            {
                JObject reply = (JObject)(Account[key]?.DeepClone() ?? new JObject());
                reply["result"] = 0;
                return reply;
            });
        }

        JObject Equip(int uid)
        {
            return Account.Find("equips", uid);
        }

        void AddEquip(int tableId)
        {
            EquipItemTableData table = Table<EquipItemTableData>.GetProperty(tableId);
            Account.List("equips").Add(new JObject
            {
                ["uid"] = Account.NewUid(), ["table_id"] = tableId, ["count"] = 1, ["enchant"] = 0, ["enchant_point"] = 0, ["equip_hero_uid"] = 0,
                ["is_lock"] = 0, ["equip_rarity"] = table == null ? 0 : (int)table.Rare, ["main_option"] = 0, ["main_option_value"] = 0,
                ["prefix_table_id"] = 0, ["sub_option_count"] = 0, ["sub_option"] = new JObject(),
            });
        }

        /// <summary>The building that makes a material; its save_point is the stock of it.</summary>
        JObject Maker(int itemId)
        {
            return Buildings.FirstOrDefault(b => Table<TownObjectTableData>.GetProperty((int)b["table_id"])?.MakeItem == itemId);
        }

        int ItemCount(int itemId)
        {
            JObject maker = Maker(itemId);
            if (maker != null)
                return (int)maker["save_point"];
            return Account.List("items").Where(i => (int)i["item_table_id"] == itemId).Sum(i => (int)i["stack_count"]);
        }

        /// <summary>Adds (or takes, with a negative count) an item: gold and gems go to the user info.</summary>
        void AddItem(int itemId, int count)
        {
            string field = UserField(itemId);
            if (field != null)
            {
                User[field] = (int)(User[field] ?? 0) + count;
                return;
            }
            JObject maker = Maker(itemId);
            if (maker != null)
            {
                maker["save_point"] = (int)maker["save_point"] + count;
                return;
            }
            JObject item = Account.List("items").OfType<JObject>().FirstOrDefault(i => (int)i["item_table_id"] == itemId);
            if (item == null)
                Account.List("items").Add(item = new JObject { ["uid"] = Account.NewUid(), ["item_table_id"] = itemId, ["stack_count"] = 0, ["enchant"] = 0 });
            item["stack_count"] = (int)item["stack_count"] + count;
            if ((int)item["stack_count"] <= 0)
                item.Remove();
        }

        /// <summary>The user info field that holds an item kept as a count (gold, gems, keys, hearts), or null.</summary>
        static string UserField(int itemId)
        {
            ItemTableData table = Table<ItemTableData>.GetProperty(itemId);
            switch (table == null ? ItemTypeEnum.kNone : table.ItemType)
            {
                case ItemTypeEnum.kGold: return "gold";
                case ItemTypeEnum.kJewel: return "gem";
                case ItemTypeEnum.kKey: return "play_point";
                case ItemTypeEnum.kHeart: return "friendship_point";
                default: return null;
            }
        }

        /// <summary>Gives what a reward names: MailUI.TableType kHero, kItem or kEquip.</summary>
        void Give(int tableType, int tableId, int count)
        {
            for (int i = 0; i < (tableType == (int)MailUI.TableType.kItem ? 1 : count); i++)
            {
                if (tableType == (int)MailUI.TableType.kHero)
                    Account.List("heroes").Add(NewHero(tableId));
                else if (tableType == (int)MailUI.TableType.kEquip)
                    AddEquip(tableId);
                else
                    AddItem(tableId, count);
            }
        }
    }
}
