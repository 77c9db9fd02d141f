using Xunit;

public class StartTests
{
    [Fact]
    public void StartReachesTheLobbyWithTheAccount()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            string screen = run.Do("screen");
            Assert.Contains("\"" + (string)run.Account["user"]["nickname"] + "\"", screen);
            Assert.Contains("TopInfoUI/_label_Gold: \"" + ((long)run.Account["user"]["gold"]).ToString("N0"), screen);
        }
    }
}
