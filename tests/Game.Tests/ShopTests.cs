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
}
