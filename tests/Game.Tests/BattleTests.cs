using UnityEngine;
using Xunit;

public class BattleTests
{
    static bool Shown(GameRun run, MonoBehaviour screen, float seconds = 20) => run.Until(() => screen && screen.gameObject.activeInHierarchy, seconds);

    // From the lobby to the ready screen of the area's n-th stage.
    static void Ready(GameRun run, int stage)
    {
        Assert.True(run.InLobby());
        run.Do("click MainLobbyUI.OnAdventureLobbyClick", "click QuestLobbyUI.OnClickArea0", "click AdvStageSllot.OnCliCkQuestButton " + stage);
        Assert.True(Shown(run, AdvReadyUI.Instance));
    }

    [Fact]
    public void AdventureStageIsFoughtToItsResult()
    {
        using (GameRun run = new GameRun())
        {
            Ready(run, 3);
            run.Do("click AdvReadyUI.OnClickStartAdv");
            Assert.True(Shown(run, AdvFriendListUI.Instance));
            run.Do("click AdvFriendListUI.OnAdvStartButtonClick");
            Assert.True(Shown(run, AdvQuestResultUI.Instance, 60));
            string screen = run.Do("screen");
            Assert.Contains("_label_Success_CurrentArea: \"Wolf Den\"", screen);
            Assert.Equal(101003, (int)run.Account["user"]["adv_clear_index"]);
            Assert.Equal(3, (int)run.Account["user"]["adv_area_info"][0]["levelGetStarCount"]["0"]["101003"]);
        }
    }
}
