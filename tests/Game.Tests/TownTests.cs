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
}
