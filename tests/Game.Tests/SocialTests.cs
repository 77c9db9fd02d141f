/*
 * Checks the lobby's social screens end to end through GameRun: friends, a friend's visit, mail,
 * achievements, events, help, the tutorial and chat. Lobby asserts the lobby is up, opens a
 * screen, waits for its condition and returns what Do gives back for the remaining commands, which
 * is the screen dump when the last command is "screen". The mail sort test works on plain data and
 * calls MailUI.Sort directly.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class SocialTests
{
    /// <summary>
    /// A failed wait asserts at once, so the remaining commands never run against a screen that did
    /// not open.
    /// </summary>
    static string Lobby(GameRun run, string open, System.Func<bool> shown, params string[] then)
    {
        Assert.True(run.InLobby());
        run.Do(open);
        Assert.True(run.Until(shown));
        return run.Do(then);
    }

    [Fact]
    public void FriendsGetPointsAndARequestIsAccepted()
    {
        using (GameRun run = new GameRun())
        {
            // The count label starting "2/" means the list has loaded both friends; sending to all
            // must then mark every friend's is_send_point.
            Lobby(run, "click MainLobbyUI.OnFriendButtonClick", () => run.Do("screen").Contains("_label_FriendCount: \"2/"),
                "click FriendUI.OnClickSendAll");
            Assert.True(run.Until(() => run.Account["friends"].All(f => (bool)f["is_send_point"])));
            run.Do("click MessageBoxUI.OnOkButtonClick", "click FriendUI.OnClickFollowFriend");
            Assert.True(run.Until(() => run.Do("screen").Contains("_nickName: \"Stranger2\"")));
            // Accepting the request in slot 1 adds Stranger2 to the account's friends, looked up
            // by the nickname field.
            run.Do("click AnswerWaitFriendSlotUI.SendFriendRequestAcceptButtonClick 1");
            Assert.True(run.Until(() => run.Account.Find("friends", "Stranger2", "nickname") != null));
        }
    }

    [Fact]
    public void AFriendsVisitClosesForTheFriendListWithItsBarAndTheBarsBackReachesTheLobby()
    {
        using (GameRun run = new GameRun())
        {
            Lobby(run, "click MainLobbyUI.OnFriendButtonClick", () => run.Do("screen").Contains("_label_FriendCount: \"2/"),
                "click FriendUI+FriendSlot.VisitButtonClick 1");
            Assert.True(run.Until(() => SomeoneHeroInfo.Instance.gameObject.activeSelf));
            // Closing the visit returns to the friend list with its top bar titled Friend and a
            // back button, and no SomeoneUI left on screen; back then reaches the lobby with both
            // screens gone.
            string screen = run.Do("click SomeoneUI.OnClickClose", "screen");
            Assert.Contains("_label_TopInfoTitle: \"Friend\"", screen);
            Assert.Contains("TopInfoUI/_button_BackButton: button", screen);
            Assert.DoesNotContain("UIRoot/SomeoneUI", screen);
            run.Do("click TopInfoUI.OnBackButtonClick");
            Assert.True(MainLobbyUI.Instance.gameObject.activeSelf);
            Assert.False(FriendUI.Instance.gameObject.activeSelf || SomeoneUI.Instance.IsEnable);
        }
    }

    [Fact]
    public void FetchingAllMailGivesWhatItHolds()
    {
        using (GameRun run = new GameRun())
        {
            // With four mails, fetching all reports 4, empties the account's mails and brings gold
            // to 55000.
            Lobby(run, "click UIRoot/MainLobbyUI/MailButton", () => run.Do("screen").Contains("_label_MailCount: \"4/"), "click MailUI.OnClickFetchAll");
            Assert.True(run.Until(() => run.Do("screen").Contains("\"Mail fetch success: 4\"")));
            Assert.Empty(run.Account["mails"]);
            Assert.Equal(55000, (int)run.Account["user"]["gold"]);
        }
    }

    [Fact]
    public void AClaimableAchievementComesFirstAndGivesItsReward()
    {
        using (GameRun run = new GameRun())
        {
            string screen = Lobby(run, "click MainLobbyUI.OnAchievementButtonClick", () => AchievementUI.Instance.gameObject.activeSelf, "screen");
            // The claimable achievement's title comes earlier in the dump than the other one, so
            // it is listed first.
            Assert.True(screen.IndexOf("\"Daily Adventure\"") < screen.IndexOf("\"Daily Friendship\""));
            run.Do("click AchievementUI+AchievementSlot.OnClickReward 1");
            Assert.True(run.Until(() => run.Do("screen").Contains("Achieve get item: Gold 1,000")));
            // The reward adds 1,000 gold, giving 51000, and clears the reward flag of achievement
            // id 1.
            Assert.Equal(51000, (int)run.Account["user"]["gold"]);
            Assert.False((bool)run.Account.Find("achievements", 1, "id")["reward"]);
        }
    }

    [Fact]
    public void EventsAreListedAndAnEmptyCollectIsRefused()
    {
        using (GameRun run = new GameRun())
        {
            string screen = Lobby(run, "click MainLobbyUI.OnEventButtonClick", () => run.Do("screen").Contains("\"Maker's Week\""), "screen");
            Assert.Contains("_label_Title: \"Draw Festival\"", screen);
            // The event screen is hidden before the collect screen opens. Claiming without enough
            // items is refused with a message.
            run.Do("click EventUI.Hide", "click MainLobbyUI.OnEventCollectButtonClick");
            Assert.True(run.Until(() => run.Do("screen").Contains("_label_ItemName: \"Ore\"")));
            Assert.Contains("_labelMessage: \"Event collect not enough\"", run.Do("click EventCollectUI.OnClickReward", "screen"));
        }
    }

    [Fact]
    public void HelpOpensACategoryWithItsFirstEntry()
    {
        using (GameRun run = new GameRun())
        {
            string screen = Lobby(run, "click UIRoot/MainLobbyUI/HelpButton", () => HelpUI.Instance.gameObject.activeSelf,
                "click HelpMainCategorySlot.OnClickedMainTap 2", "screen");
            Assert.Contains("label_Helptext: \"Clear stages to earn stars and rewards.\"", screen);
            Assert.Contains("label_HelpName: \"Stages\"", screen);
            Assert.DoesNotContain("label_HelpName: \"Enchant\"", screen);
        }
    }

    // Mail: newest first, soonest to expire first, or by table and item; ties newest first.
    [Fact]
    public void MailSortsByReceiptExpiryOrItem()
    {
        // Builds a mail from uid, table type, table id, send time and expire time.
        S2C_Mail_List.Mail M(int uid, int type, int id, long sent, int expire) =>
            new S2C_Mail_List.Mail { uid = uid, table_type = type, table_id = id, send_time = sent, expire_time = expire };
        List<S2C_Mail_List.Mail> mails = new List<S2C_Mail_List.Mail> { M(1, 4, 9, 300, 50), M(2, 3, 2, 100, 10), M(3, 3, 1, 200, 90), M(4, 3, 2, 100, 70) };
        // Sorts the same list in place and returns the uids, so each sort starts from the order
        // the previous one left.
        int[] Order(MailSortType type) { MailUI.Sort(mails, type); return mails.Select(m => m.uid).ToArray(); }
        // By receipt: send times 300 and 200 come first, then the two sent at 100, with 4 before
        // 2.
        Assert.Equal(new[] { 1, 3, 4, 2 }, Order(MailSortType.RECV));
        // By expiry: expire times 10, 50, 70 and 90.
        Assert.Equal(new[] { 2, 1, 4, 3 }, Order(MailSortType.EXPIRE));
        // By item: table type 3 before 4, and within type 3, id 1 before id 2. The two mails that
        // tie on type 3 and id 2 come out 4 before 2.
        Assert.Equal(new[] { 3, 4, 2, 1 }, Order(MailSortType.ITEM));
    }

    // Tutorial: a step already cleared is not played again; each step played is cleared on the server.
    [Fact]
    public void TheTutorialPlaysOnlyUnclearedStepsAndSkippingAsksTwice()
    {
        using (GameRun run = new GameRun())
        {
            // Starting the tutorial at step 1 shows only the adventure line; one Next reaches the
            // lobby and the server then holds step 3.
            run.Account["login"]["tutorial"] = 1;
            Assert.True(run.Until(() => ExitMessageBoxUI.Instance && ExitMessageBoxUI.Instance.gameObject.activeSelf));
            Assert.Contains("_labelDialogue: \"Start an adventure to fight the monsters.\"", run.Do("click ExitMessageBoxUI.OnOkButtonClick", "screen"));
            run.Do("click TutorialUI.OnClickNext");
            Assert.True(run.InLobby());
            Assert.Equal(3, (long)run.Account["login"]["tutorial"]);
        }
        using (GameRun run = new GameRun())
        {
            run.Account["login"]["tutorial"] = 0;
            Assert.True(run.Until(() => ExitMessageBoxUI.Instance && ExitMessageBoxUI.Instance.gameObject.activeSelf));
            // Cancel on the first box does not leave at once but asks to confirm the skip. OK on
            // that box skips, and the server then holds -1.
            Assert.Contains("\"Skip the tutorial? It will not be shown again.\"", run.Do("click ExitMessageBoxUI.OnCancelButtonClick", "screen"));
            run.Do("click ExitMessageBoxUI.OnOkButtonClick");
            Assert.True(run.InLobby());
            Assert.Equal(-1, (long)run.Account["login"]["tutorial"]);
        }
    }

    [Fact]
    public void AChatLineComesBackFromTheChannelWithFilteredWordsMasked()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            // Typing "RudeKnight" comes back from channel 1 with its filtered part masked as four
            // stars, "****Knight", prefixed by the player's name.
            string screen = run.Do("click UIRoot/MainLobbyUI/ChatButton", "type ChattingUI._input you RudeKnight", "screen");
            Assert.Contains("_label_Channel: \"Chat channel: 1\"", screen);
            Assert.True(run.Until(() => run.Do("screen").Contains("_label_Chat: \"[Player1] you ****Knight\"")));
        }
    }
}
