using Xunit;

public class ShopTests
{
    static string Open(GameRun run, params string[] then)
    {
        Assert.True(run.InLobby());
        run.Do("click MainLobbyUI.OnClickShopButton");
        Assert.True(run.Until(() => ShopUI.Instance.gameObject.activeSelf));
        return run.Do(then);
    }

    [Fact]
    public void BuyingGoldWithGemsTakesThePriceAndGivesTheGold()
    {
        using (GameRun run = new GameRun())
        {
            Assert.Contains("_labelName: \"12,000 Gold\"", Open(run, "click UIRoot/ShopUI/_toggles2", "screen"));
            run.Do("click ShopUIAosSlot.OnClickProduct 3", "click MessageBoxUI.OnOkButtonClick");
            Assert.True(run.Until(() => run.Do("screen").Contains("TopInfoUI/_label_Gold: \"62,000\"")));
            Assert.Equal(900, (int)run.Account["user"]["gem"]);
        }
    }

    [Fact]
    public void AMoneyProductGoesToThePlatformAndComesBackUnpaidWithNothingGiven()
    {
        using (GameRun run = new GameRun())
        {
            string items = run.Account["items"].ToString();
            Open(run, "click UIRoot/ShopUI/_toggles1", "click ShopUIAosSlot.OnClickProduct 1", "click MessageBoxUI.OnOkButtonClick");
            Assert.True(run.Until(() => run.Do("screen").Contains("ErrorCode(1)")));
            Assert.Equal(1000, (int)run.Account["user"]["gem"]);
            Assert.Equal(items, run.Account["items"].ToString());
        }
    }

    // Too little gold or gems: the shop refuses before asking the server, with the game's message.
    [Fact]
    public void TooLittleToPayIsRefusedWithTheGameMessage()
    {
        using (GameRun run = new GameRun())
        {
            run.Account["user"]["gem"] = 50;
            Assert.Contains("_labelMessage: \"Not enough Gems.\"", Open(run, "click ShopUIAosSlot.OnClickProduct 1", "screen"));
            Assert.Contains("_labelMessage: \"Not enough Gold.\"", run.Do("click MessageBoxUI.OnCloseButtonClick",
                "click UIRoot/ShopUI/_toggles4", "click ShopUIAosSlot.OnClickProduct 1", "screen"));
            Assert.Equal(50, (int)run.Account["user"]["gem"]);
            Assert.Equal(50000, (int)run.Account["user"]["gold"]);
        }
    }

    // The platform login makes the CDN info itself with presents off (LoginMain), which hides gift
    // products; the game server's CDN info (its own login) turns them on: set here as it answers.
    [Fact]
    public void APresentGoesToAFriendFoundByNameAndEndsUnpaid()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            ClientSocket.Instance._cdnInfo.ui_present = true;
            Open(run, "click UIRoot/ShopUI/_toggles1", "click ShopUIAosSlot.OnClickProduct 5");
            Assert.True(run.Until(() => UserInfo.Instance.FriendList.friend_list != null));
            run.Do("click ShopUIAosSlot.OnClickProduct 5", "type ShopUIPresentPanel._inputField Nobody", "click ShopUI.OnClickSearchFriend");
            Assert.True(run.Until(() => run.Do("screen").Contains("_labelMessage: \"ShopUISearchFail\"")));
            run.Do("click MessageBoxUI.OnOkButtonClick", "click ShopUIAosSlot.OnClickProduct 5", "type ShopUIPresentPanel._inputField Friend1", "click ShopUI.OnClickSearchFriend");
            Assert.True(run.Until(() => InAppManager.Instance.toUserId == "10002"));
            run.Do("click MessageBoxUI.OnOkButtonClick");
            Assert.True(run.Until(() => run.Do("screen").Contains("ErrorCode(1)")));
            Assert.Equal(1000, (int)run.Account["user"]["gem"]);
        }
    }

    // A raid while away shows the looted history at login, which queues the event packages opened
    // by it (PopStore Open_Type RECENT_LOGOUT); the lobby's event popup shows one, bought for money: unpaid.
    [Fact]
    public void ALootedHistoryAtLoginOffersTheRecentLogoutPackageWhichEndsUnpaid()
    {
        using (GameRun run = new GameRun())
        {
            run.Account["town_battle_history"][0]["recent_logout_history"] = true;
            string items = run.Account["items"].ToString();
            Assert.True(run.InLobby());
            Assert.True(run.Until(() => LootedHistoryUI.Instance.gameObject.activeInHierarchy));
            // The lobby's own popup request may be answered before the history queues the package
            // (two coroutines of the lobby race); the adventure's ready screen asks again.
            string screen = run.Do("click LootedHistoryUI.OnCloseButtonClick", "click MainLobbyUI.OnAdventureLobbyClick",
                "click QuestLobbyUI.OnClickArea0", "click AdvStageSllot.OnCliCkQuestButton 3", "screen");
            Assert.Contains("BigSizeEventPopupUI/_uiObj/_label_Name: \"Hero Starter Pack\"", screen);
            run.Do("click BigSizeEventPopupUI.OnClickBuy");
            Assert.True(run.Until(() => run.Do("screen").Contains("ErrorCode(1)")));
            Assert.Equal(items, run.Account["items"].ToString());
        }
    }
}
