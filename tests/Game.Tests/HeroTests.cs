/*
 * Exercises hero features through the same GameRun commands: management (lock, sell, leader,
 * inventory extension), enchant, evolution, random level-up, mix and remix, skill order and
 * upgrade, transcendence, teams, equipment, the picture book and HeroManageCriteria's lists. Act
 * is the central helper: it runs each command and waits until PacketManager has no pending reply
 * sequences. Account assertions made right after it therefore read the state the replies left.
 * Card paths such as "6ManageHeroCard" use the position in the grade-ordered list above Manage,
 * while Hero looks a hero up by uid. Index 6 there is Rogue uid 4, the hero whose lock is then
 * checked.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class HeroTests
{
    // Opens hero management from the lobby (cards by grade, highest first: 0 Paladin 10, 1 Archer 7,
    // 2 Knight 9, 3 Archer 2, 4 Knight 1, 5 Knight 8, 6 Rogue 4, 7 Rogue 6, 8 Priest 3, 9 Priest 5).
    static void Manage(GameRun run)
    {
        Assert.True(run.InLobby());
        Act(run, "click MainLobbyUI.OnClickHeroManagement");
        // Card 9 is the last of the ten listed, so its portrait showing means the whole list has
        // been built.
        Assert.True(run.Until(() => run.Do("screen").Contains("_slotRoot/9ManageHeroCard/_imgPortrait")));
    }

    /// <summary>
    /// Waits for text on the screen and returns whether it appeared; callers assert the result.
    /// </summary>
    static bool Shows(GameRun run, string text) => run.Until(() => run.Do("screen").Contains(text));

    // Player commands, each followed by the server's reply to what it asked.
    public static string Act(GameRun run, params string[] commands)
    {
        // Each command's output is appended, so a "screen" at the end of a list returns that
        // screen's text to the caller.
        string printed = "";
        foreach (string command in commands)
        {
            printed += run.Do(command);
            // The wait follows every command rather than the whole list, so each later click
            // happens only after the earlier request's reply has been handled.
            Assert.True(run.Until(() => PacketManager.Instance._recvWaitPacketSeq.Count == 0));
        }
        return printed;
    }

    /// <summary>
    /// FirstOrDefault gives null when no hero has the uid, which is how sold or consumed heroes are
    /// checked as gone.
    /// </summary>
    static JObject Hero(GameRun run, int uid) => run.Account["heroes"].OfType<JObject>().FirstOrDefault(h => (int)h["uid"] == uid);

    [Fact]
    public void ManagementLocksRefusesSellsSetsTheLeaderAndExtends()
    {
        using (GameRun run = new GameRun())
        {
            Manage(run);
            // Card 6 is Rogue uid 4, so its lock shows in Hero(run, 4).
            Act(run, "click UIRoot/HeroManageUI/_slotRoot/6ManageHeroCard", "click HeroManageUI.OnClickLock");
            Assert.Equal(1, (int)Hero(run, 4)["is_lock"]);
            // A locked hero cannot be sold, which gives the same message the management shows for
            // team members.
            Act(run, "click HeroManageUI.OnClickHeroSell");
            Assert.True(Shows(run, "_labelMessage: \"Not team member or lock\""));
            Act(run, "click MessageBoxUI.OnOkButtonClick", "click HeroManageUI.OnClickLock");
            Assert.Equal(0, (int)Hero(run, 4)["is_lock"]);
            // Once unlocked, the same hero is sold through the popup and leaves the account, and
            // the gold check follows the sale.
            Act(run, "click HeroManageUI.OnClickHeroSell", "click HeroSellPopupUI.OnClickSell");
            Assert.Null(Hero(run, 4));
            Assert.Equal(51000, (int)run.Account["user"]["gold"]);
            // Card 3 is Archer uid 2, which becomes the leader.
            Act(run, "click UIRoot/HeroManageUI/_slotRoot/3ManageHeroCard", "click HeroManageUI.OnClickLeaderSet", "click MessageBoxUI.OnOkButtonClick");
            Assert.Equal(2, (int)run.Account["hero_inven"]["leader_uid"]);
            // The extension raises the shown hero capacity to 35 and is paid in gems.
            Act(run, "click HeroManageUI.OnClickBuyHeroInven", "click HeroBuyInvenPopupUI.OnClickExtend");
            Assert.True(Shows(run, "_lblHeroMaxInvenCnt: \"35\""));
            Assert.Equal(950, (int)run.Account["user"]["gem"]);
        }
    }

    [Fact]
    public void EnchantWithTwoMaterialsStepsUpAndShowsTheResult()
    {
        using (GameRun run = new GameRun())
        {
            Manage(run);
            // Card 3 is Archer uid 2; the enchant button stays disabled until materials are
            // picked.
            Act(run, "click UIRoot/HeroManageUI/_slotRoot/3ManageHeroCard", "click HeroManageUI.OnClickHeroEnchant");
            Assert.True(Shows(run, "HeroEnchantUI/_btnEnchant: button(disabled)"));
            // Two materials are picked from the enchant list; the material uid 6 is consumed, as
            // the null check below shows.
            Act(run, "click UIRoot/HeroEnchantUI/_heroListUI/_slotHeroRoot/5@4", "click UIRoot/HeroEnchantUI/_heroListUI/_slotHeroRoot/5@6",
                "click HeroEnchantUI.OnClickEnchant", "click MessageBoxUI.OnOkButtonClick");
            // One enchant moves Archer uid 2 to step +1 with 50 enchant experience, and the gold
            // check follows.
            Assert.True(Shows(run, "_heroEnchantPopupUI/_lblEnchantStep: \"+1\""));
            Assert.Equal(1, (int)Hero(run, 2)["enchant"]);
            Assert.Equal(50, (int)Hero(run, 2)["enchant_exp"]);
            Assert.Null(Hero(run, 6));
            Assert.Equal(49400, (int)run.Account["user"]["gold"]);
        }
    }

    [Fact]
    public void EvolutionTakesTwoMaterialsAndRandomLevelUpCostsGems()
    {
        using (GameRun run = new GameRun())
        {
            Manage(run);
            // Card 2 is Knight uid 9, whose evolution price is shown as 3,000.
            Act(run, "click UIRoot/HeroManageUI/_slotRoot/2ManageHeroCard", "click HeroManageUI.OnClickHeroEvol");
            Assert.True(Shows(run, "HeroEvolutionUI/_lblPrice: \"3,000\""));
            Act(run, "click UIRoot/HeroEvolutionUI/_heroListUI/_slotHeroRoot/13@7", "click UIRoot/HeroEvolutionUI/_heroListUI/_slotHeroRoot/13@8",
                "click HeroEvolutionUI.OnClickEvolution");
            // The evolved uid 9 now has table id 106 and its result names Paladin.
            Assert.True(Shows(run, "_heroEvolutionPopupUI/_resultPopupRoot/_subPopupPrefab/_lblName: \"Paladin\""));
            Assert.Equal(106, (int)Hero(run, 9)["hero_table_id"]);
            Assert.Equal(47000, (int)run.Account["user"]["gold"]);
            // After the popup closes, card 3 (Archer uid 2) is given a random level-up, which ends
            // at level 6 and is paid in gems.
            Act(run, "click HeroEvolutionPopupUI.OnClickClose", "click UIRoot/HeroManageUI/_slotRoot/3ManageHeroCard",
                "click HeroManageUI.OnClickHeroLevelUp", "click HeroRandomLvPopupUI.OnClickLevelUp");
            Assert.True(Shows(run, "_heroRandomLvPopupUI/_lblLevelAfter: \"6\""));
            Assert.Equal(950, (int)run.Account["user"]["gem"]);
        }
    }

    [Fact]
    public void MixGivesAHeroOfTheNextGradeAndARemixLetsOneBeKept()
    {
        using (GameRun run = new GameRun())
        {
            // Stores a skill order for table 106 before the run enters management, so the remixed
            // Paladin shows skill 2006 in its first slot and 2001 in its second.
            run.Do("account skill_orders [{\"hero_table_id\":106,\"skill_order_info_list\":[{\"skill_id\":2006,\"skill_idx\":1},{\"skill_id\":2001,\"skill_idx\":2}]}]");
            Manage(run);
            // Card 1 is Archer uid 7, mixed with the material from the mix list; both uid 7 and
            // uid 9 are gone afterwards.
            Act(run, "click UIRoot/HeroManageUI/_slotRoot/1ManageHeroCard", "click HeroManageUI.OnClickHeroMix");
            Assert.True(Shows(run, "HeroMixUI/_btnMix: button(disabled)"));
            Act(run, "click UIRoot/HeroMixUI/_heroListUI/_slotHeroRoot/11@9", "click HeroMixUI.OnClickMix");
            Assert.True(Shows(run, "_firstPopupRoot/_subPopupPrefab/_lblName: \"Mage\""));
            // The first result is a Mage; the remix, confirmed by OK, offers a Paladin as the
            // second choice, and the gem check follows.
            Act(run, "click HeroMixPopupUI.OnClickRemix", "click MessageBoxUI.OnOkButtonClick");
            Assert.True(Shows(run, "_secondPopupRoot/_subPopupPrefab/_lblName: \"Paladin\""));
            string paladin = run.Do("screen");
            Assert.Contains("_secondPopupRoot/_subPopupPrefab/_skillInfoSlots0/_imgSkill: sprite=skill_holy_shield", paladin);
            Assert.Contains("_secondPopupRoot/_subPopupPrefab/_skillInfoSlots1/_imgSkill: sprite=skill_power_strike", paladin);
            // Keeping the second result leaves nine heroes out of ten: two materials out, one hero
            // in, and no hero of table 104.
            Act(run, "click HeroMixPopupUI.OnClickSelectSecond", "click MessageBoxUI.OnOkButtonClick");
            Assert.Equal(9, run.Account["heroes"].Count());
            int[] tids = run.Account["heroes"].Select(h => (int)h["hero_table_id"]).ToArray();
            Assert.DoesNotContain(104, tids);
            Assert.Null(Hero(run, 7));
            Assert.Null(Hero(run, 9));
            Assert.Equal(997, (int)run.Account["user"]["gem"]);
        }
    }

    [Fact]
    public void SkillOrderIsChangedAndSaved()
    {
        using (GameRun run = new GameRun())
        {
            Manage(run);
            // Card 0 is Paladin uid 10; the four icon clicks swap the A and B slots in pairs
            // before saving, giving the stored order 2006 then 2001.
            Act(run, "click UIRoot/HeroManageUI/_slotRoot/0ManageHeroCard", "click HeroManageUI.OnClickHeroSkillFull", "click HeroManageUI.OnClickHeroSkillChangeOrder",
                "click UIRoot/HeroManageUI/_btnHeroSkillChangeIconAs1", "click UIRoot/HeroManageUI/_btnHeroSkillChangeIconBs0",
                "click UIRoot/HeroManageUI/_btnHeroSkillChangeIconAs0", "click UIRoot/HeroManageUI/_btnHeroSkillChangeIconBs1",
                "click HeroManageUI.OnClickHeroSkillChangeSave");
            Assert.True(Shows(run, "_labelMessage: \"Skill change complete\""));
            Assert.Equal(new[] { 2006, 2001 }, run.Account["skill_orders"][0]["skill_order_info_list"].Select(s => (int)s["skill_id"]).ToArray());
            Act(run, "click MessageBoxUI.OnOkButtonClick", "click HeroManageUI.OnClickHeroSkillChangeClose");
            // The saved order shows on the closed skill panel: skill 2006 is drawn as holy shield
            // in the first slot.
            Assert.True(Shows(run, "_skillSlots0/_imgSkill: sprite=skill_holy_shield"));
        }
    }

    [Fact]
    public void SkillUpgradeOfTheInfoStatesHeroCostsHeartsAndReachesTheMaxLevel()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            // This button opens the leader's info state, here the Knight.
            Act(run, "click MainLobbyUI.OnItemInvenButtonClick");
            Assert.True(Shows(run, "HeroUIStateInfo/_lblName: \"Knight\""));
            // One upgrade of skill 2001 on Knight uid 1 takes it to level 2, shown as its max, and
            // leaves 10 friendship points.
            Act(run, "click HeroUIStateInfo.OnClickSkillUpgrade", "click HeroSkillUpgradeSlotUI.SendSkillUpgrade");
            Assert.True(Shows(run, "_skillSlotUI0/_staticLabel_Upgrade: \"Skill upgrade max\""));
            Assert.Equal(2, (int)Hero(run, 1)["skill_enchant_list"]["2001"]);
            Assert.Equal(10, (int)run.Account["user"]["friendship_point"]);
        }
    }

    // The Archer (uid 2), made leader after the Knight's info was shown, has no skill list in the
    // account: its info opens its table skill at its first level.
    [Fact]
    public void SkillUpgradeOpensForAHeroWithoutAStoredSkillList()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            Act(run, "click MainLobbyUI.OnItemInvenButtonClick");
            Assert.True(Shows(run, "HeroUIStateInfo/_lblName: \"Knight\""));
            // The Knight's info is shown first, then the leader is changed to card 3 (Archer uid
            // 2) and the info reopened, so it must now name the Archer.
            Manage(run);
            Act(run, "click UIRoot/HeroManageUI/_slotRoot/3ManageHeroCard", "click HeroManageUI.OnClickLeaderSet", "click MessageBoxUI.OnOkButtonClick",
                "click TopInfoUI.OnBackButtonClick", "click MainLobbyUI.OnItemInvenButtonClick");
            Assert.True(Shows(run, "HeroUIStateInfo/_lblName: \"Archer\""));
            Act(run, "click HeroUIStateInfo.OnClickSkillUpgrade");
            Assert.True(Shows(run, "_skillSlotUI0/_label_SkillName: \"Arrow Rain\""));
        }
    }

    // The leader at its max level 30; uid 10 made the grade 6 hero the Knight's row names (+5).
    [Fact]
    public void TranscendenceRaisesTheMaxLevelForTheTablesPriceAndRefusesALowGradeMaterial()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            // Level 30 puts the leader at its max level, and table id 107 gives uid 10 the grade
            // the transcendence needs.
            Hero(run, 1)["level"] = 30;
            Hero(run, 10)["hero_table_id"] = 107;
            Act(run, "click MainLobbyUI.OnItemInvenButtonClick");
            Assert.True(Shows(run, "HeroUIStateInfo/_lblLevel: \"Lv.30/30\""));
            // The slot command alone and with " 2" pick different material slots in the shared
            // hero list.
            string slot = "click UIRoot/HeroUIShareList/HeroUIShare/_slotRoot/_slotPrefab";
            string[] trans = { "click HeroUITransLevel.OnClickHeroTransLevelBegin", "click HeroUITransLevel.OnClickHeroTrnasFinalAsk", "click MessageBoxUI.OnOkButtonClick" };
            // The material picked with " 2" is refused for its grade once the final ask is
            // confirmed.
            Act(run, "click HeroUIStateInfo.OnClickTransLevel", slot + " 2");
            Act(run, trans);
            Assert.True(Shows(run, "_labelMessage: \"Hero info trans level error require grade material\""));
            // After cancel, the other material is picked, and the preview shows the max level
            // going from 30 to 35 before anything is confirmed.
            Assert.Contains("_lblTransMaxLevel: \"30 → 35\"", Act(run, "click MessageBoxUI.OnOkButtonClick", "click HeroUITransLevel.OnClickCancle", slot, "screen"));
            Act(run, trans);
            Assert.True(Shows(run, "_lblLevelAfter: \"35\""));
            // A trans level of 5 matches the 30 to 35 step; material uid 10 is consumed and the
            // gold check follows.
            Assert.Equal(5, (int)Hero(run, 1)["trans_level"]);
            Assert.Null(Hero(run, 10));
            Assert.Equal(35000, (int)run.Account["user"]["gold"]);
            // Its cancel goes back to the info with its bar, whose back leaves it for the lobby.
            Assert.Contains("TopInfoUI/_label_TopInfoTitle: \"Hero info\"", Act(run, "click HeroUIStateTransLevel.OnClickCancle", "screen"));
            Act(run, "click TopInfoUI.OnBackButtonClick");
            // Back from the info leaves it closed and returns the top bar to its lobby state.
            Assert.True(!HeroUIStateInfo.Instance.gameObject.activeSelf && TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kMainLobbyUI);
        }
    }

    [Fact]
    public void TeamsArePlacedRemovedAndARepeatedHeroKindIsRefused()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            Act(run, "click MainLobbyUI.OnClickTeamManagement");
            // The third team's card already shows before any change.
            Assert.True(Shows(run, "_eveAdvTeams2/_heroCardRoot/4@3"));
            // The team tab is switched and list card 1@4 is placed; it appears in the first shown
            // team row as 2@4.
            Act(run, "click UIRoot/FormationManageUI/_tglAdvTeams1", "click UIRoot/FormationManageUI/_heroListRoot/1@4");
            Assert.True(Shows(run, "_eveAdvTeams0/_heroCardRoot/2@4"));
            // A second hero of the same kind is refused with error code 10.
            Act(run, "click UIRoot/FormationManageUI/_heroListRoot/1@6");
            Assert.True(Shows(run, "_labelMessage: \"Hero place error code 10\""));
            Act(run, "click MessageBoxUI.OnOkButtonClick", "click UIRoot/FormationManageUI/_heroListRoot/1@5");
            Assert.True(Shows(run, "_eveAdvTeams1/_heroCardRoot/3@5"));
            // Clicking a placed card removes it from the team.
            Act(run, "click UIRoot/FormationManageUI/_eveAdvTeams0/_heroCardRoot/2@4");
            // After the removal, party row 1 keeps only 5 in its middle place, and party row 0
            // still holds 1, 2, 3.
            Assert.Equal(new[] { 0, 5, 0 }, run.Account["hero_inven"]["party"][1].Select(t => (int)t).ToArray());
            Assert.Equal(new[] { 1, 2, 3 }, run.Account["hero_inven"]["party"][0].Select(t => (int)t).ToArray());
        }
    }

    [Fact]
    public void EquipmentIsPutOnTakenOffAutoEquippedAndAllTakenOff()
    {
        using (GameRun run = new GameRun())
        {
            Manage(run);
            // Keeps the account's equips in their order, so later checks can name each item by
            // position.
            JObject[] equips = run.Account["equips"].OfType<JObject>().ToArray();
            // Card 4 is Knight uid 1, the hero the equipment goes on; the inventory tab shows the
            // items.
            Act(run, "click UIRoot/HeroManageUI/_slotRoot/4ManageHeroCard", "click UIRoot/HeroManageUI/_tglInventory");
            Assert.True(Shows(run, "_slotItemRoot/4ManageItemCard/_imgIcon: sprite=equip_20401"));
            Act(run, "click UIRoot/HeroManageUI/_slotItemRoot/4ManageItemCard", "click EquipInfoPopupUI.OnClickEquip");
            Assert.True(Shows(run, "_objEquipPositions3/_prefabEquipCard/_imgIcon: sprite=equip_20401"));
            Act(run, "click UIRoot/HeroManageUI/_objEquipPositions0/_prefabEquipCard", "click EquipInfoPopupUI.OnClickUnEquip");
            // Taking off the item in the first equip position sets the first equip's hero uid to
            // 0.
            Assert.Equal(0, (int)equips[0]["equip_hero_uid"]);
            Act(run, "click HeroManageUI.OnClickItemAutoEquip");
            Assert.True(Shows(run, "_objEquipPositions0/_prefabEquipCard/_imgIcon: sprite=equip_20102"));
            // Auto equip puts the second to fifth equips on uid 1 and leaves the first and last
            // off.
            Assert.Equal(new[] { 0, 1, 1, 1, 1, 0 }, equips.Select(e => (int)e["equip_hero_uid"]).ToArray());
            Act(run, "click HeroManageUI.OnClickAllReleaseEquip", "click MessageBoxUI.OnOkButtonClick");
            Assert.All(equips, e => Assert.Equal(0, (int)e["equip_hero_uid"]));
            // After all are taken off, no equip position shows an icon.
            Assert.DoesNotContain("_prefabEquipCard/_imgIcon", Act(run, "screen"));
        }
    }

    [Fact]
    public void PictureBookShowsTheTabsAndAHerosInfoWithLevelAndStepPreview()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            // The item management button opens the picture book, whose first tab is Rangers and
            // second Casters.
            Act(run, "wait 1", "click MainLobbyUI.OnClickItemManagement");
            Assert.True(Shows(run, "_slotTable0/_subTitleObj/_label: \"Rangers\""));
            Act(run, "click UIRoot/PictureBookUI/_tabs1");
            Assert.True(Shows(run, "_slotTable1/_subTitleObj/_label: \"Casters\""));
            Act(run, "click UIRoot/PictureBookUI/_tabs0", "click UIRoot/PictureBookUI/_slotTable0/New Game Object/_slotPrefab");
            // One subtract each lowers the preview to level 29 and step +9; the skill click opens
            // the tooltip for Power Strike.
            string screen = Act(run, "click PictureBookUI.OnClickSubtractLevel", "click PictureBookUI.OnClickSubtractStep", "click PictureBookUI.OnclickSkill1", "screen");
            // The name is asserted with two spaces, exactly as the screen prints it.
            Assert.Contains("_characterName: \"Brave  Knight\"", screen);
            Assert.Contains("_characterLevel: \"29\"", screen);
            Assert.Contains("_characterStep: \"+9\"", screen);
            Assert.Contains("_skills0: sprite=skill_power_strike", screen);
            Assert.Contains("_label_ToolTipTitle: \"Power Strike\"", screen);
            Assert.Contains("_evolutionCharStep21/_imgPortrait: sprite=hero_paladin", screen);
        }
    }

    // The book's skill test: its hero (+10) by hand against the map's dummies, which its hits leave at
    // full hit points; back and the box's OK return to the book and its bar.
    [Fact]
    public void PictureBookSkillTestHitsADummyThatStaysFullAndReturnsToTheBook()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            Act(run, "wait 1", "click MainLobbyUI.OnClickItemManagement", "wait 2", "click UIRoot/PictureBookUI/_tabs2", "wait 1",
                "click UIRoot/PictureBookUI/_slotTable2/New Game Object/_slotPrefab", "wait 1", "click PictureBookUI.OnClickSkillTest");
            // The skill test opens the quest screen with the book hero's skills and its +10 step.
            Assert.True(Shows(run, "AdvQuestUI/SkillButton5/_button: button sprite=skill_shadow_step"));
            Assert.Contains("AdvQuestUI/PartyHeroSlot1/EnchantBG/_lblEnchant: \"+10\"", run.Do("screen"));
            run.Do("click AdvQuestUI.OnClickAttckButton");
            // The dummy is the player character's target once the attack is clicked.
            Character dummy = PlayerManager.Instance.GetPlayCharacter()._target;
            Assert.True(run.Until(() => dummy.IsPlayAnimation("damage")));
            // The dummy plays its damage animation but keeps 1000000 hit points.
            Assert.Equal(1000000, (int)dummy._hp);
            // Waits for real time to pass 3.5 seconds before leaving; the result of this wait is
            // not asserted.
            run.Until(() => UnityEngine.Time.realtimeSinceStartup > 3.5f);
            // Back and the exit box's OK must return to the picture book with its bar, and close
            // the quest screen.
            run.Do("click AdvQuestUI.OnBackButtonClick", "click ExitMessageBoxUI.OnOkButtonClick");
            Assert.True(Shows(run, "TopInfoUI/_label_TopInfoTitle: \"Picture book\""));
            Assert.True(PictureBookUI.Instance.gameObject.activeSelf);
            Assert.False(AdvQuestUI.Instance.gameObject.activeSelf);
        }
    }

    // HeroManageCriteria: the type and team filters, the leave-outs of the material lists and the orders.
    [Fact]
    public void HeroListsFilterAndOrderAsTheCriteriaSay()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            // All heroes by grade, descending, give the uid order of the card list above Manage.
            HeroManageCriteria criteria = new HeroManageCriteria { SortType = HeroSortTypeEnum.kAll, OrderType = HeroOrderTypeEnum.kGrade, IsDescend = true };
            Assert.Equal(new[] { 10, 7, 9, 2, 1, 8, 4, 6, 3, 5 }, criteria.GetList());
            Assert.Equal(new[] { 2, 4, 2, 2, 10, 0 }, criteria.GetHeroTypeCounts);
            criteria.OrderType = HeroOrderTypeEnum.kLevel;
            criteria.IsDescend = false;
            // By level, ascending, the order becomes 5, 6, 4, 10, 3, 2, 1, 8, 9, 7.
            Assert.Equal(new[] { 5, 6, 4, 10, 3, 2, 1, 8, 9, 7 }, criteria.GetList());
            criteria.SortType = HeroSortTypeEnum.kAttack;
            // The attack type keeps only the two Archers, uids 2 and 7, in level order.
            Assert.Equal(new[] { 2, 7 }, criteria.GetList());
            criteria.SortType = HeroSortTypeEnum.kFormation;
            criteria.FormationType = HeroEnum.Position.kTeam1;
            // Team 1 holds uids 1, 2 and 3; filtered from the level order above, they keep their
            // relative order 3, 2, 1.
            Assert.Equal(new[] { 3, 2, 1 }, criteria.GetList());
            // A fresh criteria with the material leave-outs: team members removed and grade, level
            // and enchant limits, leaving uids 9 and 7.
            criteria = new HeroManageCriteria { SortType = HeroSortTypeEnum.kAll, IsRemoveTeam = true, RestrictGrade = 3, RestrictLevel = 10, RestrictEnchant = 5 };
            Assert.Equal(new[] { 9, 7 }, criteria.GetList());
            // With uid 9 locked and locked heroes left out, only uid 7 stays.
            HeroInven.Instance.GetHeroInfo(9).isLock = true;
            criteria.IsRemoveLock = true;
            Assert.Equal(new[] { 7 }, criteria.GetList());
        }
    }

    // Mix and evolution refuse a hero off their table's rule, a team member and the leader.
    [Fact]
    public void MixAndEvolutionRefuseHeroesOutsideTheirRules()
    {
        using (GameRun run = new GameRun())
        {
            Manage(run);
            // Card 6 (Rogue uid 4) is refused for mix for lacking max level and enchant.
            Assert.Contains("_labelMessage: \"Need max level and enchant\"", Act(run, "click UIRoot/HeroManageUI/_slotRoot/6ManageHeroCard", "click HeroManageUI.OnClickHeroMix", "screen"));
            Assert.Contains("_labelMessage: \"Not team member or lock\"", Act(run, "click MessageBoxUI.OnOkButtonClick",
                "click UIRoot/HeroManageUI/_slotRoot/3ManageHeroCard", "click HeroManageUI.OnClickHeroMix", "screen"));
            Assert.Contains("_labelMessage: \"Evolution max grade\"", Act(run, "click MessageBoxUI.OnOkButtonClick",
                "click UIRoot/HeroManageUI/_slotRoot/0ManageHeroCard", "click HeroManageUI.OnClickHeroEvol", "screen"));
            Assert.Contains("_labelMessage: \"Leader hero do not active\"", Act(run, "click MessageBoxUI.OnOkButtonClick",
                "click UIRoot/HeroManageUI/_slotRoot/4ManageHeroCard", "click HeroManageUI.OnClickHeroSell", "screen"));
            Assert.Equal(10, run.Account["heroes"].Count());
        }
    }
}
