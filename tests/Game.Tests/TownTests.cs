using System.Linq;
using Xunit;

public class TownTests
{
    static string Castle(GameRun run, params string[] then)
    {
        Assert.True(run.InLobby());
        run.Do("click MainLobbyUI.OnClickCastleButton");
        Assert.True(run.Until(() => CastleLobbyUI.Instance.gameObject.activeSelf && TownPositionInfo.Instance));
        return run.Do(then);
    }

    static int Place(GameRun run, int uid) => (int)run.Account["town"]["town_objects"].First(o => (int)o["uid"] == uid)["town_place_index"];

    // Levels whose row has CastleOpen above 0 (1 and 2) keep the castle locked; it opens from level 3.
    [Theory]
    [InlineData(2, true)]
    [InlineData(3, false)]
    public void TheCastleOpensFromTheLevelItsLockNames(int level, bool locked)
    {
        using (GameRun run = new GameRun())
        {
            run.Account["user"]["accountInfo"]["level"] = level;
            Assert.True(run.InLobby());
            Assert.Equal(locked, MainLobbyUI.Instance._castleButton_Lock.activeSelf);
            Assert.Equal(locked, run.Do("click MainLobbyUI.OnClickCastleButton", "screen").Contains("_labelMessage: \"Castle open condition: 3\""));
            Assert.True(locked || run.Until(() => CastleLobbyUI.Instance.gameObject.activeSelf));
        }
    }

    [Fact]
    public void ABuildingsInfoGoesToTheNextAndPreviousBuilding()
    {
        using (GameRun run = new GameRun())
        {
            Assert.Contains("_label_Name5: \"Castle\"", Castle(run, "click CastleLobbyUI.OnClickTownInfo", "screen"));
            Assert.Contains("_label_TownObjectName: \"LV.1 Mine\"", run.Do("click TownInfoUI.OnClickObject2", "screen"));
            Assert.Contains("_label_TownObjectName: \"LV.1 Tannery\"", run.Do("click TownObjectInfoUI.OnNextButtonClick", "screen"));
            Assert.Contains("_label_TownObjectName: \"LV.1 Forge\"", run.Do("click TownObjectInfoUI.OnPrevButtonClick", "click TownObjectInfoUI.OnPrevButtonClick",
                "click TownObjectInfoUI.OnPrevButtonClick", "screen"));
        }
    }

    [Fact]
    public void PlacementSavesAMoveAndCancelKeepsTheOldPlaces()
    {
        using (GameRun run = new GameRun())
        {
            Castle(run, "click CastleLobbyUI.OnClickPlacement", "click UIRoot/TownObjectPlacementUI/_toggle0", "click TownObjectPlacementUI.OnClickPosition4",
                "click TownObjectPlacementUI.OnSaveButtonClick");
            Assert.True(run.Until(() => Place(run, 31) == 4 && Place(run, 35) == 0));
            run.Do("click CastleLobbyUI.OnClickPlacement", "click UIRoot/TownObjectPlacementUI/_toggle1", "click TownObjectPlacementUI.OnClickPosition0",
                "click TownObjectPlacementUI.OnCancelButtonClick", "wait 1");
            Assert.Equal(1, Place(run, 32));
            Assert.Equal(0, TownInfo.Instance.GetTownObject(35).town_place_index);
        }
    }

    // Heroes placed from the mine's info fill the castle's three places first; one of a kind already
    // there is refused; the next goes to the mine.
    [Fact]
    public void HeroesPlacedFromABuildingFillTheCastleFirst()
    {
        using (GameRun run = new GameRun())
        {
            const string Card = "click UIRoot/FormationManageUI/_heroListRoot/1@";
            Castle(run, "click CastleLobbyUI.OnClickTownInfo", "click TownInfoUI.OnClickObject2", "click TownObjectInfoUI.OnClickPetPlace");
            Assert.True(run.Until(() => !CastleLobbyUI.Instance.gameObject.activeSelf));
            run.Do(Card + 4, Card + 5, Card + 7);
            Assert.Contains("\"Hero place error code 10\"", run.Do(Card + 6, "screen"));
            run.Do("click MessageBoxUI.OnOkButtonClick", Card + 1, "click TopInfoUI.OnBackButtonClick", "click CastleLobbyUI.OnClickTownInfo", "click TownInfoUI.OnClickObject2");
            Assert.Contains("_spritePlaceHeros0: sprite=hero_knight", run.Do("screen"));
            Assert.Equal(new[] { 32, 36, 36, 36 }, run.Account["heroes"].Select(h => (int?)h["town_object_seq"] ?? 0).Where(s => s > 0).OrderBy(s => s));
        }
    }

    // The castle's upgrade costs its table's gold, a cancel gives it back, and finishing at once costs
    // UpJewelCount gems for the share of UpTime left (all of it: 10).
    [Fact]
    public void AnUpgradeCostsItsPriceAndFinishesAtOnceForGems()
    {
        using (GameRun run = new GameRun())
        {
            Castle(run, "click CastleLobbyUI.OnClickTownInfo", "click TownInfoUI.OnClickObject6", "click TownCastleInfoUI.OnClickUpgrade", "click TownObjectUpgradeUI.OnUpgradeClick");
            Assert.True(run.Until(() => (int)run.Account["user"]["gold"] == 48000));
            run.Do("click TownCastleInfoUI.OnClickUpgradeCancel", "click MessageBoxUI.OnOkButtonClick");
            Assert.True(run.Until(() => (int)run.Account["user"]["gold"] == 50000));
            run.Do("click TownCastleInfoUI.OnClickUpgrade", "click TownObjectUpgradeUI.OnUpgradeClick");
            Assert.True(run.Until(() => run.Do("screen").Contains("_label_UpgradingTime: \"02:00\"")));
            Assert.Contains("\"Town object immediate info: 10\"", run.Do("click TownCastleInfoUI.OnClickImmediate", "screen"));
            run.Do("click MessageBoxUI.OnOkButtonClick");
            Assert.True(run.Until(() => run.Do("screen").Contains("_label_Name: \"LV.2 Castle\"")));
            Assert.Equal(990, (int)run.Account["user"]["gem"]);
        }
    }

    [Fact]
    public void ARaidOnAFoundTownEndsWithItsResult()
    {
        using (GameRun run = new GameRun())
        {
            Castle(run, "click CastleLobbyUI.OnClickCastleBattle", "click CastleBattleUI.OnClickSearch");
            Assert.True(run.Until(() => run.Do("screen").Contains("_label_EnemyNickname: \"Stranger1\"")));
            run.Do("click CastleBattleEnemyInfoUI.OnClickBattleStart");
            // The back button asks only 3 real seconds after the game started (or after a cancel).
            Assert.True(run.Until(() => TownBattleManager.Instance.State == TownBattleState.kPlaying && UnityEngine.Time.realtimeSinceStartup > 3));
            run.Do("click TownBattleUI.OnBackButtonClick", "click ExitMessageBoxUI.OnOkButtonClick");
            Assert.True(run.Until(() => run.Do("screen").Contains("_townBattleObj/_label_Trophy: \"" + (int)run.Account["user"]["trophy"] + " (")));
            Assert.NotEqual(0, (int)run.Account["user"]["trophy"]);
        }
    }

    // Back from a found town leaves it as its cancel does, for the castle lobby without the town's screens.
    [Fact]
    public void BackFromAFoundTownLeavesItForTheCastleLobby()
    {
        using (GameRun run = new GameRun())
        {
            Castle(run, "click CastleLobbyUI.OnClickCastleBattle", "click CastleBattleUI.OnClickSearch");
            Assert.True(run.Until(() => run.Do("screen").Contains("_label_EnemyNickname: \"Stranger1\"")));
            run.Do("click TopInfoUI.OnBackButtonClick");
            Assert.True(run.Until(() => !LoadingUI.Instance.IsLoading && CastleLobbyUI.Instance.gameObject.activeSelf));
            string screen = run.Do("screen");
            Assert.Contains("_label_TopInfoTitle: \"Castle lobby\"", screen);
            Assert.DoesNotContain("EnemyInfoUI/", screen);
            Assert.DoesNotContain("TownBattleUI/", screen);
        }
    }

    // The level-up is paid in the magic well's starlight (its stock): 100 of 150, then 200 is too much.
    [Fact]
    public void AGuardianLevelUpSpendsTheWellsStarlightAndRefusesTooLittle()
    {
        using (GameRun run = new GameRun())
        {
            Castle(run, "click CastleLobbyUI.OnClickTownInfo", "click TownInfoUI.OnClickObject6", "click UIRoot/TownCastleInfoUI/_guardianSlots0",
                "click GuardianUI.OnClickLevelUp", "click GuardianUpgradePopup.OkButtonClick");
            Assert.True(run.Until(() => TownInfo.Instance.GetTownObject(34).save_point == 50 && !GuardianUpgradePopup.Instance.IsConnect));
            Assert.Contains("_label_need_cost: \"200\"", run.Do("screen"));
            Assert.Contains("\"Guardian level up need starlight\"", run.Do("click GuardianUpgradePopup.OkButtonClick", "screen"));
            Assert.Equal(2, (int)run.Account["guardians"][0]["level"]);
        }
    }

    // The team's formation, left by back, gives the bar back to the mission's enemy, then the
    // mission screen without the team, then the castle lobby. Five buildings down (the three gates
    // first) give 200 of the target's 600 points: a win, a try counted, and the grade's first
    // reward step (500 gold) shown.
    [Fact]
    public void ACastleMissionWonGivesItsPointsAndTheRewardOfTheStepReached()
    {
        using (GameRun run = new GameRun())
        {
            // A knight of level 20 wins alone: the test taps no slot, and a leader that falls while the
            // others wait on their swap cooldown waits for a tap.
            run.Do("account heroes[0].level 20");
            const string Mission = "click CastleLobbyUI.OnClickCastleMission", Target = "click CastleMissionUI.OnClickTarget";
            Castle(run, Mission, Target, "click CastleMissionEnemyInfoUI.OnClickMemberChange", "click CastleMissionTeamUI.OnClickTeamMake");
            Assert.True(run.Until(() => FormationManageUI.Instance.gameObject.activeSelf));
            Assert.Contains("_label_TopInfoTitle: \"Castle mission enemy info\"", run.Do("click TopInfoUI.OnBackButtonClick", "screen"));
            run.Do("click TopInfoUI.OnBackButtonClick");
            Assert.True(!CastleMissionTeamUI.Instance.gameObject.activeSelf && TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleMissionUI);
            run.Do("click TopInfoUI.OnBackButtonClick");
            Assert.True(CastleLobbyUI.Instance.gameObject.activeSelf && TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleLobby);
            run.Do(Mission, Target, "click CastleMissionEnemyInfoUI.OnClickMissionStart");
            Assert.True(run.Until(() => TownBattleManager.Instance.DestroyObjectCount() >= 5));
            run.HoldUntil(3.5f); // the back asks only 3 real seconds after the start
            run.Do("click TownBattleUI.OnBackButtonClick", "click ExitMessageBoxUI.OnOkButtonClick");
            Assert.True(run.Until(() => CastleMissionRewardUI.Instance.gameObject.activeSelf));
            string screen = run.Do("screen");
            Assert.Contains("_label_TotalMissionPoint: \"0 → 200\"", screen);
            Assert.Contains("CastleMissionRewardUI/lable_item_count: \"500\"", screen);
            Assert.Equal(50500, (int)run.Account["user"]["gold"]);
            Assert.Equal(1, (int)run.Account["castle_mission"]["try_count"]);
        }
    }

    [Fact]
    public void ARevengeFromTheLootedHistoryIsTakenOnTheAttacker()
    {
        using (GameRun run = new GameRun())
        {
            Castle(run, "click CastleLobbyUI.OnClickCastleBattle");
            Assert.True(run.Until(() => run.Do("screen").Contains("_historySlotRes/_label_Nickname: \"Stranger1\"")));
            run.Do("click TownBattleDefenceSlotUI.OnClickRevenge");
            Assert.True(run.Until(() => run.Do("screen").Contains("_label_EnemyNickname: \"Stranger1\"")));
            Assert.True(TownBattleManager.Instance._isRevenge);
            Assert.True((bool)run.Account["town_battle_history"][0]["is_revenge"]);
        }
    }

    // The daily list's refresh costs 20 gems; its first target is fought as a daily battle.
    [Fact]
    public void TheDailyBattleRefreshesForGemsAndFightsATarget()
    {
        using (GameRun run = new GameRun())
        {
            Castle(run, "click CastleLobbyUI.OnClickCastleBattle", "click CastleBattleUI.OnClickDailyRefresh");
            Assert.True(run.Until(() => (int)run.Account["user"]["gem"] == 980));
            run.Do("click CastleBattleUI.OnClickDaily1");
            Assert.True(run.Until(() => run.Do("screen").Contains("_label_EnemyNickname: \"Stranger1\"")));
            run.Do("click CastleBattleEnemyInfoUI.OnClickBattleStart");
            Assert.True(run.Until(() => TownBattleManager.Instance.State == TownBattleState.kPlaying && TownBattleManager.Instance.isDailyBattle));
        }
    }
}
