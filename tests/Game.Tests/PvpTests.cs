/*
 * Runs PvP end to end through GameRun, which drives the client with text commands such as "click",
 * "send" and "screen" and exposes the account JSON the test server answers with. Mode opens the
 * lobby's battle button and then one PvP mode. Shown waits for a screen object to become active,
 * and Shows polls the screen dump for a text. The tests cover level locks, a refused arena
 * connection, a full arena match with death, rebirth, kills and points, the team battle, the rank
 * and reward screens, and the rule that picks a season-reward row.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// PvP from the lobby: the mode choice, the arena, the team battle, ranks and rewards.
public class PvpTests
{
    /// <summary>
    /// The `screen &amp;&amp;` test uses Unity's object truth check, so a null or destroyed screen
    /// counts as not shown. The default wait is 20 seconds.
    /// </summary>
    static bool Shown(GameRun run, MonoBehaviour screen, float seconds = 20) => run.Until(() => screen && screen.gameObject.activeInHierarchy, seconds);

    /// <summary>
    /// The whole screen dump is searched, so the text may match any label; the tests include the
    /// label path to narrow the match.
    /// </summary>
    static bool Shows(GameRun run, string text) => run.Until(() => run.Do("screen").Contains(text));

    static void Mode(GameRun run, string mode)
    {
        Assert.True(run.InLobby());
        // Both clicks run in one Do, in order: the battle button first, then the mode's own
        // button.
        run.Do("click MainLobbyUI.OnBattleButtonClick", "click PvpModeUI.OnClick" + mode);
    }

    [Fact]
    public void ModesAreLockedBelowTheirLevel()
    {
        using (GameRun run = new GameRun())
        {
            // At level 4 the arena refuses with a lock notice naming level 5 and stays closed.
            // Raising the account level to 5 and clicking again opens it.
            run.Account["user"]["accountInfo"]["level"] = 4;
            Mode(run, "Arena");
            Assert.True(Shows(run, "_labelMessage: \"Lock notice: 5\""));
            Assert.False(PvpArenaUI.Instance.gameObject.activeSelf);
            run.Account["user"]["accountInfo"]["level"] = 5;
            run.Do("click MessageBoxUI.OnOkButtonClick", "click PvpModeUI.OnClickArena");
            Assert.True(Shown(run, PvpArenaUI.Instance));
        }
    }

    [Fact]
    public void AnArenaServerThatRefusesTheConnectionIsReported()
    {
        using (GameRun run = new GameRun())
        {
            Mode(run, "Arena");
            // The arena address points at loopback port 1, where the connection is refused, so the
            // arena disconnect text from the message table must be shown.
            run.Do("send Pvp_Arena_Battle_Join {\"result\":0,\"arena_ip\":\"127.0.0.1\",\"arena_port\":1}");
            Assert.True(Shows(run, "_labelMessage: \"" + InGameMessageTable.GetPropertyFromLanguage("TextPvpArenaDisConnect") + "\""));
        }
    }

    [Fact]
    public void ArenaMatchRunsToItsEndWithDeathRebirthAndKills()
    {
        using (GameRun run = new GameRun())
        {
            Mode(run, "Arena");
            Assert.True(Shown(run, PvpArenaUI.Instance));
            run.Do("click PvpArenaUI.OnClickJoin");
            Assert.True(run.Until(() => PvpArenaManager.Instance._isPvpArenaStart && PvpArenaBattleUI.Instance.gameObject.activeSelf));
            Assert.Contains("_arenaBattleRankListPlayer/_label_NickName: \"Player1\"", run.Do("screen"));
            Assert.True(Shows(run, "_arenaBattleRankList0/_label_NickName: \"Stranger1\""));
            // The slot number given to the click is one higher than the resulting character index:
            // slot 2 makes index 1 the active character.
            run.Do("click PartyHeroSlot.OnHeroSlotClick 2");
            Assert.Equal(1, PlayerManager.Instance.CurPlayCharacterIdx);
            Assert.True(run.Until(() => PlayerHost.Server.ArenaLog.Contains(PacketType.Pvp_Arena_Battle_ChangeHero)));
            // The buff the arena server put where the player stood goes to the first hero on it, shown on its line.
            Assert.True(Shows(run, "_sprite_Buff: sprite=buff_defence"));
            Assert.Contains(PacketType.Pvp_Arena_Battle_GetBuff, PlayerHost.Server.ArenaLog);
            // The rival's target and hits come through the arena server, the player's hits go to it.
            run.Do("click PlayerManager.UsePvpBaseAttack");
            Character me = PlayerManager.Instance.GetPlayCharacter();
            Character rival = PvpArenaManager.Instance._pvpArenaUserInfo.Values.First(u => u.nick_name == "Stranger1").heroCharacter[0];
            // Waits until the rival targets the player's current hero and both sides have lost hit
            // points, which shows that hits travel both ways through the arena server.
            Assert.True(run.Until(() => rival._target == me && me._hp < me._maxHp && rival._hp < rival._maxHp));
            // The rival's kill is counted; the rebirth is refused until its wait is over, then the party stands again.
            Assert.True(Shows(run, "PvpArenaResponUI/_btnRebirth: button"));
            Assert.True(Shows(run, "_arenaBattleRankList0/_label_KillCount: \"1\""));
            run.Do("click PvpArenaResponUI.OnClickRebirth");
            Assert.True(Shows(run, "_labelMessage: \"Wait time\""));
            // A condition that is never true makes Until simply wait the full rebirth time before
            // rebirth is tried again.
            run.Until(() => false, GameServer.Server.RebirthSeconds);
            run.Do("click MessageBoxUI.OnOkButtonClick", "click PvpArenaResponUI.OnClickRebirth");
            Assert.True(run.Until(() => !PvpArenaResponUI.Instance.gameObject.activeSelf && PlayerManager.Instance.GetPlayCharacter()._hp == PlayerManager.Instance.GetPlayCharacter()._maxHp));
            // The end: the place by kills (one more than those with more), that place's points on the account.
            Assert.True(Shows(run, "_labelMessage: \"PvP arena result rank: "));
            // Ordering by `nick_name != "Player1"` puts the player first, because false sorts
            // before true, so kills[0] is the player's count. Only strictly more rival kills give
            // place 2, so a tie is place 1. For example, 1 kill against 2 gives rank 2 and 20
            // season points; 2 against 2 gives rank 1 and 30.
            int[] kills = PvpArenaManager.Instance._pvpArenaUserInfo.Values.OrderBy(u => u.nick_name != "Player1").Select(u => u.killCount).ToArray();
            int rank = kills[1] > kills[0] ? 2 : 1;
            Assert.Contains("result rank: " + rank, run.Do("screen"));
            Assert.Equal(rank == 1 ? 30 : 20, (int)run.Account["pvp_arena"]["season_point"]);
            run.Do("click MessageBoxUI.OnOkButtonClick");
            Assert.True(run.InLobby());
        }
    }

    [Fact]
    public void TeamBattleIsFoughtToItsResult()
    {
        using (GameRun run = new GameRun())
        {
            Mode(run, "TeamBattle");
            // The play-point label shows 5 and 5 before any battle; one battle lowers the
            // account's play points to 4.
            Assert.True(Shows(run, "PvpTeamInfoUI/_label_PvpTeamPlayPoint: \"PvP team play point: 5 5\""));
            run.Do("click PvpTeamUI.OnPvpTeamStartClick");
            Assert.True(Shown(run, PvpTeamBattleUI.Instance));
            Assert.Equal(3, PvpTeamManager.Instance._enemmyParty.Count);
            // A longer 60-second wait lets the team battle run to its result without input.
            Assert.True(Shown(run, PvpTeamResultUI.Instance, 60));
            Assert.True(Shows(run, "PvpTeamResultUI/_label_Score: \"10 (+10)\""));
            Assert.Equal(1, (int)run.Account["pvp_team"]["cur_season_win_count"]);
            Assert.Equal(4, (int)run.Account["pvp_team"]["pvp_play_point"]);
        }
    }

    [Fact]
    public void RanksRewardsAndTheSeasonRewardTakenOnce()
    {
        using (GameRun run = new GameRun())
        {
            // Sets the team party on the account before the mode opens, so the rank info cards
            // show these heroes.
            run.Account["hero_inven"]["teamBattle_party"] = new Newtonsoft.Json.Linq.JArray(0, 2, 3, 1, 0, 0);
            Mode(run, "TeamBattle");
            Assert.True(Shows(run, "PvpTeamRankUI/_rankSlots0/_label_NickName: \"Player1\""));
            run.Do("click PvpTeamInfoUI.OnClickRankInfo");
            Assert.True(Shows(run, "_teamCards2/_imgPortrait: sprite=hero_knight"));
            run.Do("click PvpTeamInfoUI.OnClickRankInfo");
            run.Do("click PvpTeamUI.OnPvpTeamRewardClick");
            Assert.True(Shows(run, "_listRankTable/PvpTeamRewardList._itemPrefab/_label_Reward: \"PvP arena reward: Gem 300\""));
            run.Do("click UIRoot/PvpTeamRewardList/Tab_AllRank");
            Assert.True(Shows(run, "_listJoinTable/PvpTeamRewardList._itemPrefab/_label_Reward: \"PvP arena reward: Gold 1000\""));
            run.Do("click PvpTeamRewardList.OnClickBack", "click PvpTeamUI.OnPvpTeamGetRewardClick");
            Assert.True(Shows(run, "PvpTeamMyReward/_preSeasonAllRewardText0: \"300\""));
            run.Do("click PvpTeamMyReward.OnClickGetMyReward");
            // The claim is done once the account's gems reach 1800; a second claim is refused with
            // the already-taken message.
            Assert.True(run.Until(() => (int)run.Account["user"]["gem"] == 1800));
            run.Do("click PvpTeamUI.OnPvpTeamGetRewardClick");
            Assert.True(Shows(run, "_labelMessage: \"Get PvP team alread get rewrad\""));
        }
    }

    // The claim's answer: refused when the reward was taken already (elsewhere), the screen stays;
    // else the items got are told, the gems read again and the team battle's lobby is back.
    [Fact]
    public void SeasonRewardClaimIsAnsweredWithWhatWasGotOrWhyNot()
    {
        using (GameRun run = new GameRun())
        {
            Mode(run, "TeamBattle");
            run.Do("click PvpTeamUI.OnPvpTeamGetRewardClick");
            Assert.True(Shown(run, PvpTeamMyReward.Instance));
            // Marking the reward as taken on the account while the claim screen is open makes the
            // claim refused, and the screen stays open.
            run.Account["pvp_team"]["pre_season_reward"] = 1;
            run.Do("click PvpTeamMyReward.OnClickGetMyReward");
            Assert.True(Shows(run, "_labelMessage: \"Get PvP team alread get rewrad\""));
            Assert.True(PvpTeamMyReward.Instance.gameObject.activeSelf);
            run.Account["pvp_team"]["pre_season_reward"] = 0;
            run.Do("click MessageBoxUI.OnOkButtonClick", "click PvpTeamMyReward.OnClickGetMyReward");
            // Two gem rewards, 300 and 500, are listed one per line, and the top bar then shows
            // the gems read again.
            Assert.True(Shows(run, "_labelMessage: \"Achieve get item: Gem 300\\nAchieve get item: Gem 500\""));
            Assert.True(Shows(run, "TopInfoUI/_label_Gem: \"1,800\""));
            Assert.False(PvpTeamMyReward.Instance.gameObject.activeSelf);
        }
    }

    // The season reward is the first row whose rank range holds the rank, or whose top-percent
    // range holds the rank's percentage.
    [Theory]
    [InlineData(1, 0.5f, 500)]
    [InlineData(7, 2f, 300)]
    [InlineData(40, 30f, 100)]
    [InlineData(40, 70f, 0)]
    public void SeasonRewardRowByRankOrPercent(int rank, float percent, int gems)
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            // The table is searched with both rank and percent. Rank 1 at 0.5% gives 500 gems,
            // rank 7 at 2% gives 300, and rank 40 at 30% gives 100. Rank 40 at 70% matches no row,
            // so null counts as 0.
            PvPRankRewardtableData row = PvPRankRewardtable.GetRewardData(rank, percent, 0);
            Assert.Equal(gems, row == null ? 0 : row.RewardItemCount_1);
        }
    }
}
