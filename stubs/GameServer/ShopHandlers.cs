// Stand-in for the game server's shop and in-app purchase requests. Products are the StoreAOSTable
// rows; prices are Sell_Item_Count of Sell_Item_ID, money products (Won) are paid through the
// platform (the verify reply names them as a package, which the client hands to the platform) and
// given only when the payment comes back (Inapp_Purchase).
// Decided here by the simplest reading of the tables: a product gives its Item_ID, as many as its
// Name starts with ("1,000 Gold" gives 1000), else one; a hero box gives the first hero of the hero
// table, an equipment box the first equipment; a money product gives its StoreTable row's
// SellItemID_n (else Sell_Item_Count of its Item_ID); there are no sales, cool times or presents
// to other players beyond taking their price.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        int _paidProduct;

        void ShopHandlers()
        {
            On(PacketType.Shop_Info, p => new JObject { ["normal_event"] = new JArray(), ["cooltime_datas"] = new JArray(), ["override_datas"] = new JArray() });
            On(PacketType.Shop_Purchase, p =>
            {
                C2S_ShopUI_Purchase buy = Read<C2S_ShopUI_Purchase>(p);
                StoreAOSTableData product = Table<StoreAOSTableData>.GetProperty(buy.id);
                ItemTableData item = product == null ? null : Table<ItemTableData>.GetProperty(product.Item_ID);
                if (item == null)
                    return Result((int)ShopUI.PurchaseResult.kPurchaseFail);
                if (product.Won > 0)
                {
                    if (!buy.isVerify)
                        return Result((int)ShopUI.PurchaseResult.kPurchaseFail);
                    _paidProduct = product.ID;
                    return new S2C_ShopUI_Purchase { result = 0, count = 1, isVerify = true, buy_items = new[] { new ShopProduct { table_type = (int)MailUI.TableType.kPackage, table_id = item.ID, count = product.Sell_Item_Count } } };
                }
                if (!Pay(product.Sell_Item_ID, product.Sell_Item_Count))
                    return Result((int)ShopUI.PurchaseResult.kNotEnoughMoney);
                ShopProduct got;
                if (item.ItemType == ItemTypeEnum.kDrawHero && Table<HeroTableData>.TableList.Count > 0)
                    got = new ShopProduct { table_type = (int)MailUI.TableType.kHero, table_id = Table<HeroTableData>.TableList.Min(h => h.ID), count = 1 };
                else if (item.ItemType == ItemTypeEnum.kDrawEquip && Table<EquipItemTableData>.TableList.Count > 0)
                    got = new ShopProduct { table_type = (int)MailUI.TableType.kEquip, table_id = Table<EquipItemTableData>.TableList.Min(e => e.ID), count = 1 };
                else
                {
                    Match amount = Regex.Match(product.Name ?? string.Empty, @"^[\d,]+");
                    got = new ShopProduct { table_type = (int)MailUI.TableType.kItem, table_id = item.ID, count = amount.Success ? int.Parse(amount.Value.Replace(",", string.Empty)) : 1 };
                }
                Give(got.table_type, got.table_id, got.count);
                return new S2C_ShopUI_Purchase { result = 0, count = 1, buy_items = new[] { got } };
            });
            On(PacketType.Event_Purchase, _handlers[PacketType.Shop_Purchase]);
            On(PacketType.Shop_Present, p =>
            {
                C2S_ShopUI_Present present = Read<C2S_ShopUI_Present>(p);
                if (Account.Find("friends", present.to_user_uid, "user_uid") == null)
                    return Result((int)ShopUI_Present_Result.kNotFoundFriend);
                if ((int)User["gem"] < present.jewel_count)
                    return Result((int)ShopUI_Present_Result.kUnkownErr);
                User["gem"] = (int)User["gem"] - present.jewel_count;
                return Result((int)ShopUI_Present_Result.kSuccess);
            });
            On(PacketType.Inapp_Purchase, p =>
            {
                StoreAOSTableData product = Table<StoreAOSTableData>.GetProperty(_paidProduct);
                if (product == null || string.IsNullOrEmpty(Read<C2S_Inapp_Purchase>(p).order_id))
                    return Result((int)InAppResult.kPurchaseFail);
                StoreTableData store = Table<StoreTableData>.GetProperty(product.ID);
                int[][] gives = store == null ? new[] { new[] { product.Item_ID, product.Sell_Item_Count } } : new[]
                {
                    new[] { store.SellItemID_1, store.SellItemCount_1 }, new[] { store.SellItemID_2, store.SellItemCount_2 }, new[] { store.SellItemID_3, store.SellItemCount_3 },
                    new[] { store.SellItemID_4, store.SellItemCount_4 }, new[] { store.SellItemID_5, store.SellItemCount_5 }, new[] { store.SellItemID_6, store.SellItemCount_6 },
                };
                foreach (int[] give in gives.Where(g => g[0] > 0))
                    AddItem(give[0], give[1]);
                _paidProduct = 0;
                return Result((int)InAppResult.kSuccess);
            });
        }
    }
}
