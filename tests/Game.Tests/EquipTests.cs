/*
 * The tests drive the hero management inventory, the equipment popups, the inventory extension,
 * item making, the hero pick from mail, and the arena collect-item popup, and they check the
 * criteria class that orders equipment lists. Clicks go through HeroTests.Act, which gives back
 * the screen dump when "screen" is the last command. Results are read from run.Account, and Equip
 * finds one piece of equipment by uid. The uids and card order used throughout are those listed
 * above Inventory.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class EquipTests
{
    // Opens the inventory tab of hero management (cards by grade, highest first: 0 Steel Sword 13,
    // 1 Iron Sword 11, 2 Leather Armor 12, 3 Iron Helm 14, 4 Swift Boots 15, 5 Fire Stone 16).
    static void Inventory(GameRun run)
    {
        Assert.True(run.InLobby());
        HeroTests.Act(run, "click MainLobbyUI.OnClickHeroManagement");
        // Waits for the hero card named 9ManageHeroCard, so the hero list is built before the tab
        // changes.
        Assert.True(Shows(run, "_slotRoot/9ManageHeroCard/_imgPortrait"));
        HeroTests.Act(run, "click UIRoot/HeroManageUI/_tglInventory");
    }

    static bool Shows(GameRun run, string text) => run.Until(() => run.Do("screen").Contains(text));

    /// <summary>
    /// Gives null once the uid has left the account, which is how a sale or a use as enchant
    /// material is asserted.
    /// </summary>
    static JObject Equip(GameRun run, int uid) => run.Account["equips"].OfType<JObject>().FirstOrDefault(e => (int)e["uid"] == uid);

    [Fact]
    public void EquipmentIsSortedFilteredAndItsInfoOpens()
    {
        using (GameRun run = new GameRun())
        {
            Inventory(run);
            // Grade order, descending, with sort button 1, leaves exactly two cards: the icons
            // equip_20101 and equip_20102, and no third card.
            string screen = HeroTests.Act(run, "click HeroManageUI.OnClickItemOrderGroup", "click HeroManageUI.OnClickItemOrderDescend",
                "click UIRoot/HeroManageUI/_tglSortBtns1", "screen");
            Assert.Contains("_slotItemRoot/0ManageItemCard/_imgIcon: sprite=equip_20101", screen);
            Assert.Contains("_slotItemRoot/1ManageItemCard/_imgIcon: sprite=equip_20102", screen);
            Assert.DoesNotContain("_slotItemRoot/2ManageItemCard/_imgIcon", screen);
            screen = HeroTests.Act(run, "click UIRoot/HeroManageUI/_tglSortBtns4", "click UIRoot/HeroManageUI/_slotItemRoot/0ManageItemCard", "screen");
            // Sort button 4 shows the Fire Stone as one card with a count of 2, and clicking that
            // card opens its info popup.
            Assert.Contains("_slotItemRoot/0ManageItemCard/_lblCount: \"2\"", screen);
            Assert.Contains("_itemPopupUI/_lblName: \"Fire Stone\"", screen);
        }
    }

    [Fact]
    public void EnchantWithoutMaterialAsksForOneAndWithOneSucceeds()
    {
        using (GameRun run = new GameRun())
        {
            Inventory(run);
            // Card 1 is uid 11, the Iron Sword. Before any material is chosen, the enchant button
            // shows its de-select text.
            string screen = HeroTests.Act(run, "click UIRoot/HeroManageUI/_slotItemRoot/1ManageItemCard", "click EquipInfoPopupUI.OnClickEnchant", "screen");
            Assert.Contains("_txtEnchantBtnDeSelect: \"Enchant de select\"", screen);
            // Card 1 in the enchant list is used up as material: uid 12 leaves the account, and
            // uid 11 becomes +1 for 200 gold, so 50000 goes to 49800.
            HeroTests.Act(run, "click UIRoot/EquipEnchantUI/_equipListUI/_slotItemRoot/1ManageItemCard", "click EquipEnchantUI.OnClickEnchant");
            Assert.True(Shows(run, "_objEquipCardPrefab/_lblEnchant: \"+1\""));
            Assert.Contains("_equipEnchantPopupUI/_lblEnchantB1: \"+1\"", run.Do("screen"));
            Assert.Equal(1, (int)Equip(run, 11)["enchant"]);
            Assert.Null(Equip(run, 12));
            Assert.Equal(49800, (int)run.Account["user"]["gold"]);
        }
    }

    [Fact]
    public void OptionsChangeLockRefusesASaleAndSellOneAndSellAllRemove()
    {
        using (GameRun run = new GameRun())
        {
            Inventory(run);
            // Card 0 is uid 13, the Steel Sword, and its option popup shows Attack 14.
            HeroTests.Act(run, "click UIRoot/HeroManageUI/_slotItemRoot/0ManageItemCard", "click EquipInfoPopupUI.OnClickOptionChange");
            Assert.True(Shows(run, "_equipOptionPopupUI/_lblOptionsB1: \"Attack 14\""));
            // Once uid 13 is locked, selling it is refused with a message, and is_lock reads 1.
            string screen = HeroTests.Act(run, "click EquipOptionPopupUI.OnClickClose", "click EquipInfoPopupUI.OnClickLock", "click EquipInfoPopupUI.OnClickSell", "screen");
            Assert.Contains("_labelMessage: \"Equip sell all lock\"", screen);
            Assert.Equal(1, (int)Equip(run, 13)["is_lock"]);
            // Card 2, uid 12, the Leather Armor, is sold after confirming, which leaves five
            // pieces.
            HeroTests.Act(run, "click MessageBoxUI.OnOkButtonClick", "click UIRoot/HeroManageUI/_slotItemRoot/2ManageItemCard",
                "click EquipInfoPopupUI.OnClickSell", "click MessageBoxUI.OnOkButtonClick");
            Assert.Null(Equip(run, 12));
            // Boxes 0, 1, 3 and 4 select two pieces for selling. The locked 13 survives, and 11,
            // 13 and 16 remain, so the count reads 3/40.
            screen = HeroTests.Act(run, "click HeroManageUI.OnClickItemSellAll", "click UIRoot/ManagementPopupUI/_equipSellAllPopupUI/_tglCheckBoxes0",
                "click UIRoot/ManagementPopupUI/_equipSellAllPopupUI/_tglCheckBoxes1", "click UIRoot/ManagementPopupUI/_equipSellAllPopupUI/_tglCheckBoxes3",
                "click UIRoot/ManagementPopupUI/_equipSellAllPopupUI/_tglCheckBoxes4", "screen");
            Assert.Contains("_equipSellAllPopupUI/_lblSellCount: \"2\"", screen);
            HeroTests.Act(run, "click EquipSellAllPopupUI.OnClickSellAll");
            Assert.Equal(new[] { 11, 13, 16 }, run.Account["equips"].Select(e => (int)e["uid"]).ToArray());
            Assert.True(Shows(run, "_lblItemInvenCnt: \"3/40\""));
        }
    }

    [Fact]
    public void InventoryExtendsForGemsAndWithTooFewLeadsToTheGemShop()
    {
        using (GameRun run = new GameRun())
        {
            // Gems are set to 70 so that one extension fits and a second does not.
            run.Account["user"]["gem"] = 70;
            Inventory(run);
            HeroTests.Act(run, "click HeroManageUI.OnClickBuyItemInven", "click EquipBuyInvenPopupUI.OnClickExtend");
            // One extension costs 50 gems, leaving 20, and raises the capacity from 40 to 45 with
            // six pieces held.
            Assert.True(Shows(run, "_lblItemInvenCnt: \"6/45\""));
            Assert.Equal(20, (int)run.Account["user"]["gem"]);
            // With 20 gems the second extension is refused with "Need money"; OK then opens the
            // shop, and the capacity stays at 45.
            string screen = HeroTests.Act(run, "click MessageBoxUI.OnOkButtonClick", "click HeroManageUI.OnClickBuyItemInven", "click EquipBuyInvenPopupUI.OnClickExtend", "screen");
            Assert.Contains("_labelMessage: \"Need money\"", screen);
            HeroTests.Act(run, "click MessageBoxUI.OnOkButtonClick");
            Assert.True(Shows(run, "TopInfoUI/_label_TopInfoTitle: \"Shop\""));
            Assert.Equal(45, (int)run.Account["user"]["accountInfo"]["EquipInvenCount"]);
        }
    }

    [Fact]
    public void ItemMakingRefusesMissingMaterialsAndMakesFromTheBuildingsStock()
    {
        using (GameRun run = new GameRun())
        {
            // Building stock is seeded at 10 in object 0 and 20 in object 1 before the lobby
            // opens.
            run.Account["town"]["town_objects"][0]["save_point"] = 10;
            run.Account["town"]["town_objects"][1]["save_point"] = 20;
            Assert.True(run.InLobby());
            string screen = HeroTests.Act(run, "wait 1", "click MainLobbyUI.OnCreateItemClick", "click UIRoot/ItemCreateUI/Armor",
                "click ItemIcon_Info.OnClickItem", "click ItemCreateUI.OnClickMakeButton", "screen");
            // The armor recipe needs 10 of a material that is held at 0, shown in red, so making
            // it is refused.
            Assert.Contains("_label_material_count0: \"[ff0000]0[-] / 10\"", screen);
            Assert.Contains("_labelMessage: \"Not enough materials.\"", screen);
            HeroTests.Act(run, "click MessageBoxUI.OnOkButtonClick", "click UIRoot/ItemCreateUI/Weapon", "click ItemIcon_Info.OnClickItem", "click ItemCreateUI.OnClickMakeButton");
            Assert.True(Shows(run, "ItemCreateResult/_label_itemName: \"[ffffff]Iron Sword[-]\""));
            // The Iron Sword, table 20101, is made, which gives two of them. Object 1 goes from 20
            // to 10 and object 0 from 10 to 5.
            Assert.Equal(2, run.Account["equips"].Count(e => (int)e["table_id"] == 20101));
            Assert.Equal(10, (int)run.Account["town"]["town_objects"][1]["save_point"]);
            Assert.Equal(5, (int)run.Account["town"]["town_objects"][0]["save_point"]);
        }
    }

    [Fact]
    public void AHeroPickOffersTheTicketsHeroesAndGivesTheChosenOne()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            // Fetching mail 2 opens the hero pick, and tapping list item 1 shows the Priest in the
            // info panel.
            string screen = HeroTests.Act(run, "wait 1", "click UIRoot/MainLobbyUI/MailButton", "click MailUI+MailSlot.OnClickFetch 2",
                "click UIRoot/SelectPluckUI/obj_list_root/1_SelectPluckItem", "screen");
            Assert.Contains("obj_list_root/0_SelectPluckItem/_label_name: \"Archer\"", screen);
            Assert.Contains("obj_list_root/2_SelectPluckItem/_label_name: \"Mage\"", screen);
            Assert.Contains("heroInfoLayout_label_name: \"Priest\"", screen);
            HeroTests.Act(run, "click SelectPluckUI.OnClickSelectHero");
            Assert.True(Shows(run, "_labelMessage: \"Mail fetch success: 1\""));
            // The chosen hero, table id 103, is added last, and mail 42 leaves the mailbox.
            Assert.Equal(103, (int)run.Account["heroes"].Last()["hero_table_id"]);
            Assert.DoesNotContain(run.Account["mails"], m => (int)m["uid"] == 42);
        }
    }

    [Fact]
    public void ItemsOfTheCollectEventGotInTheArenaShowForASecond()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            run.Do("click MainLobbyUI.OnBattleButtonClick", "click PvpModeUI.OnClickArena", "click PvpArenaUI.OnClickJoin");
            Assert.True(run.Until(() => PvpArenaManager.Instance._isPvpArenaStart));
            // A server message is injected into the arena once it has started: gather type 1,
            // count 1200.
            string screen = run.Do("send Pvp_Arena_GetEventGatherItem {\"gather_type\":1,\"count\":1200}", "screen");
            Assert.Contains("GetCollectItemUI/_sprite_ItemIcon: sprite=icon_ore", screen);
            // The count is shown with a thousands separator, and the popup is gone 1.5 s later.
            Assert.Contains("GetCollectItemUI/_label_Count: \"X 1,200\"", screen);
            Assert.DoesNotContain("GetCollectItemUI", run.Do("wait 1.5", "screen"));
        }
    }

    // ItemManageCriteria: helm and shoes count as armour, attribute stones as other; grade, then
    // star, rarity and enchant, or table id, either way round.
    [Fact]
    public void EquipmentListsFilterByKindAndOrderAsTheCriteriaSay()
    {
        using (GameRun run = new GameRun())
        {
            Inventory(run);
            // The criteria are built straight after the inventory opens, on the account's
            // equipment, and give uids. Grade, descending, matches the card order in the
            // inventory.
            ItemManageCriteria criteria = new ItemManageCriteria { ItemSortType = ItemSortTypeEnum.kAll, ItemOrderType = ItemOrderTypeEnum.kGrade, IsItemDescend = true };
            Assert.Equal(new[] { 13, 11, 12, 14, 15, 16 }, criteria.GetEquipItemList());
            criteria.ItemOrderType = ItemOrderTypeEnum.kTid;
            criteria.IsItemDescend = false;
            // In ascending table-id order, 11, the Iron Sword with table id 20101, now comes
            // before 13.
            Assert.Equal(new[] { 11, 13, 12, 14, 15, 16 }, criteria.GetEquipItemList());
            criteria.ItemSortType = ItemSortTypeEnum.kArmor;
            // The armor filter keeps 12, 14 and 15, which are the armor, helm and boots, and the
            // ETC filter keeps only the Fire Stone, 16.
            Assert.Equal(new[] { 12, 14, 15 }, criteria.GetEquipItemList());
            criteria.ItemSortType = ItemSortTypeEnum.kETC;
            Assert.Equal(new[] { 16 }, criteria.GetEquipItemList());
            criteria.ItemSortType = ItemSortTypeEnum.kAccessory;
            // No held item is an accessory, so that filter gives an empty list.
            Assert.Empty(criteria.GetEquipItemList());
        }
    }
}
