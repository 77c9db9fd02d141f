/*
 * Drives the game through GameRun's text commands to check guild features end to end: founding a
 * guild, attendance and appointments, the shop opened over the guild, hero support dispatch and
 * recall, and guild battles. Each test opens a GameRun in a using block and may edit run.Account
 * before entering the guild. It then goes from the lobby into the guild through the Guild helper
 * and issues click, type, wait and screen commands. Checks read both the text that "screen"
 * returns and the account JSON, whose values the commands change. Waits go through run.Until, and
 * its result is asserted true.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class GuildTests
{
    /// <summary>
    /// Asserts the run starts in the lobby, clicks the guild button, asserts that shown came true,
    /// then runs the then commands and returns what Do returns for them. Ending then with "screen"
    /// gives the caller that screen's text to search.
    /// </summary>
    static string Guild(GameRun run, System.Func<bool> shown, params string[] then)
    {
        Assert.True(run.InLobby());
        run.Do("click MainLobbyUI.OnGuildButtonClick");
        Assert.True(run.Until(shown));
        return run.Do(then);
    }

    [Fact]
    public void AGuildCostsItsGoldAndATooShortNameIsRefused()
    {
        using (GameRun run = new GameRun())
        {
            // With the guild cleared and guild_id emptied, the guild button is expected to show a
            // screen naming Far Keep instead of the own guild's name, and the make button is
            // clicked from there.
            run.Account["guild"] = null;
            run.Account["user"]["guild_id"] = "";
            // "X" is a one-character name, so the make attempt must end in the name length message
            // rather than a new guild.
            string screen = Guild(run, () => run.Do("screen").Contains("_label_Name: \"Far Keep\""),
                "click GuildMainUI.OnClickMakeGuild", "type GuildMakeUI._inputName X", "click GuildMakeUI.OnClickMake", "screen");
            Assert.Contains("_labelMessage: \"Guild create name length\"", screen);
            // The message box is closed first, so the next input goes to the make screen again.
            run.Do("click MessageBoxUI.OnOkButtonClick", "type GuildMakeUI._inputName Keepers", "click GuildMakeUI.OnClickMake");
            Assert.True(run.Until(() => run.Do("screen").Contains("label_guild_name: \"Keepers\"")));
            // The gold is checked only after the accepted name; the guild's name label, not the
            // refusal, is what precedes this check.
            Assert.Equal(40000, (int)run.Account["user"]["gold"]);
        }
    }

    // The master names Friend1 sub-master, then normal, then hands him the master's rank: from then
    // on the player may appoint no one.
    [Fact]
    public void AttendanceGivesItsRewardAndTheMasterAppointsUntilHeHandsHisRankOver()
    {
        using (GameRun run = new GameRun())
        {
            // Attendance is clicked as soon as the own guild's name shows, and its reward message
            // must name 10 Guild Coin.
            Guild(run, () => run.Do("screen").Contains("label_guild_name: \"Loopback\""), "click GuildUI.OnClickAttend");
            Assert.True(run.Until(() => run.Do("screen").Contains("\"Achieve get item: Guild Coin 10\"")));
            run.Do("click MessageBoxUI.OnOkButtonClick");
            // Reads a member's grade from the account by nickname; First throws if no member has
            // that nickname, which fails the test.
            int Grade(string name) => (int)run.Account["guild"]["members"].First(m => (string)m["nickname"] == name)["grade"];
            // The order matters: the master's rank comes last because, once it is handed over, the
            // player may appoint no one, so any later step would be refused.
            foreach ((string button, int grade) in new[] { ("SubMaster", 1), ("Normal", 0), ("Master", 2) })
            {
                // The final OK confirms the appointment; the OK after the wait closes the box that
                // follows the change.
                run.Do("click GuildUI+GuildMemberSlot.OnClickAppoint 2", "click GuildAppointUI.OnClickButton" + button, "click GuildAppointUI.OnClickAppoint",
                    "click MessageBoxUI.OnOkButtonClick");
                Assert.True(run.Until(() => Grade("Friend1") == grade));
                run.Do("click MessageBoxUI.OnOkButtonClick");
            }
            // After the hand-over the former master, Player1, is at grade 0.
            Assert.Equal(0, Grade("Player1"));
            Assert.Contains("_labelMessage: \"Guild appoint no master\"", run.Do("click GuildUI+GuildMemberSlot.OnClickAppoint 2", "screen"));
        }
    }

    [Fact]
    public void AppointConfirmedWithoutAPickedRankAsksForTheMembersOwnRank()
    {
        using (GameRun run = new GameRun())
        {
            // members[1] is set to grade 1 before the guild opens, so the appoint screen starts at
            // that rank and confirming without a pick asks for it.
            run.Account["guild"]["members"][1]["grade"] = 1;
            string screen = Guild(run, () => run.Do("screen").Contains("label_guild_name: \"Loopback\""),
                "click GuildUI+GuildMemberSlot.OnClickAppoint 2", "click GuildAppointUI.OnClickAppoint", "screen");
            Assert.Contains("_labelMessage: \"Ask guild member appoint: Friend1 Sub master\"", screen);
        }
    }

    // The shop opened over the guild returns to the guild's main screen with its bar; the next back
    // leaves the guild for the lobby.
    [Fact]
    public void TheShopOpenedInTheGuildReturnsToTheGuildMainScreen()
    {
        using (GameRun run = new GameRun())
        {
            // The jewel button on the top bar opens the shop while the guild screen is in.
            Guild(run, () => run.Do("screen").Contains("label_guild_name: \"Loopback\""), "click TopInfoUI.OnJewelButtonClick");
            Assert.True(run.Until(() => ShopUI.Instance.gameObject.activeSelf));
            string screen = run.Do("click TopInfoUI.OnBackButtonClick", "screen");
            Assert.Contains("_label_TopInfoTitle: \"Guild main\"", screen);
            Assert.Contains("label_guild_name: \"Loopback\"", screen);
            // The screen text lists active UI paths, so their absence shows that neither the lobby
            // nor the shop is still open.
            Assert.DoesNotContain("UIRoot/MainLobbyUI", screen);
            Assert.DoesNotContain("UIRoot/ShopUI", screen);
            // One more back leaves the guild itself, and the lobby is active again.
            run.Do("click TopInfoUI.OnBackButtonClick");
            Assert.True(MainLobbyUI.Instance.gameObject.activeSelf);
            Assert.False(GuildUI.Instance.gameObject.activeSelf);
        }
    }

    [Fact]
    public void AHeroIsSentToAMemberOnlyOnceOneIsPickedAndRecalled()
    {
        using (GameRun run = new GameRun())
        {
            // Dispatch pressed before any member slot is picked must only show the select member
            // message.
            string screen = Guild(run, () => run.Do("screen").Contains("label_guild_name: \"Loopback\""), "click GuildUI.OnClickGuildSupport", "wait 1",
                "click GuildSupportUI.OnClickDispatch", "screen");
            Assert.Contains("_labelMessage: \"Guild support select member\"", screen);
            // Slot 2 is picked, then a hero is dispatched from the dispatch list.
            run.Do("click MessageBoxUI.OnOkButtonClick", "click GuildSupportSlotUI.OnClickSlot 2", "click GuildSupportUI.OnClickDispatch",
                "click GuildMakeUI+DispatchHeroSlot.OnClickDispatch");
            // The count label reads one of two heroes sent after the dispatch.
            Assert.True(run.Until(() => run.Do("screen").Contains("_lblDispatchHeroNum: \"(1 / 2)\"")));
            // Opens the first dispatched hero of slot 2, whose info names Player1 as its sender.
            screen = run.Do("click GuildSupportSlotUI.OnClickDispatchHeroFirst 2", "screen");
            Assert.Contains("GuildSupportHeroInfoUI/_label_Sender: \"Player1\"", screen);
            // The discard button on the first dispatched hero, confirmed by OK, recalls it; the
            // account's list for 10002 must then be empty.
            run.Do("click UIRoot/GuildSupportUI/_slotTable/GuildSupportUI._slotRes/_dispatchHero1/_discardButton", "click MessageBoxUI.OnOkButtonClick");
            Assert.True(run.Until(() => !run.Account["guild_support"]["10002"].Any()));
        }
    }

    // Friend2 is picked when the hero sent to Friend1 is recalled from Friend1's slot.
    [Fact]
    public void ARecallTakesTheHeroFromTheMemberWhoseSlotItIsIn()
    {
        using (GameRun run = new GameRun())
        {
            ((JArray)run.Account["guild"]["members"]).Add(new JObject { ["user_uid"] = "10004", ["nickname"] = "Friend2", ["grade"] = 0, ["rep_chr_table_id"] = 102 });
            // The null-conditional reads give null when guild_support or the uid is missing, so
            // Sent(uid)?.Any() == true treats "no entry" as "nothing sent yet".
            JToken Sent(string uid) => run.Account["guild_support"]?[uid];
            Guild(run, () => run.Do("screen").Contains("label_guild_name: \"Loopback\""), "click GuildUI.OnClickGuildSupport", "wait 1");
            foreach ((string slot, string uid) in new[] { ("2", "10002"), ("3", "10004") })
            {
                run.Do("click GuildSupportSlotUI.OnClickSlot " + slot, "click GuildSupportUI.OnClickDispatch", "click GuildMakeUI+DispatchHeroSlot.OnClickDispatch");
                Assert.True(run.Until(() => Sent(uid)?.Any() == true));
            }
            // The discard button's argument 1 selects which shown slot's hero is recalled; the OK
            // confirms it.
            run.Do("click UIRoot/GuildSupportUI/_slotTable/GuildSupportUI._slotRes/_dispatchHero1/_discardButton 1", "click MessageBoxUI.OnOkButtonClick");
            // Waits for either member's list to empty, so a recall from the wrong member fails on
            // the assertions below instead of only timing out.
            Assert.True(run.Until(() => !Sent("10002").Any() || !Sent("10004").Any()));
            Assert.Empty(Sent("10002"));
            Assert.Single(Sent("10004"));
        }
    }

    // The enemy side lists Far Keep's castles; the second (Stranger3's) is fought, and the attack
    // counts up to the limit, on the account and on the screen once back, which shows the own side.
    [Fact]
    public void AGuildBattleIsFoughtAgainstThePickedEnemyCastleAndCountsTheAttack()
    {
        using (GameRun run = new GameRun())
        {
            // The battle state is set to kBattle before the guild opens, so the battle screen
            // opens in its fighting phase.
            run.Account["guild_battle"]["guild_battle_state"] = (int)GuildBattleState.kBattle;
            ((JArray)run.Account["other_guilds"][0]["members"]).Add(new JObject { ["user_uid"] = "10005", ["nickname"] = "Stranger3", ["grade"] = 0, ["rep_chr_table_id"] = 103 });
            Guild(run, () => run.Do("screen").Contains("label_guild_name: \"Loopback\""), "click GuildUI.OnClickGuildBattle");
            Assert.True(run.Until(() => run.Do("screen").Contains("label_enemy_guild_name: \"Far Keep\"")));
            // The area change switches to the enemy side; castle 2 is picked and the start button
            // opens the enemy info.
            run.Do("click GuildBattleUI.OnClickAreaChange", "wait 1", "click GuildBattleCastleUI.OnClickCastle 2", "wait 1", "click HeroUIStateGuildBattle.OnClickStart");
            Assert.True(run.Until(() => run.Do("screen").Contains("_label_EnemmyNickname: \"Stranger3\"")));
            run.Do("click GuildBattleEnemyInfoUI.OnClickGuildBattleStart");
            // The account's attack count must reach 3, and the hero info state must already be
            // closed once it has.
            Assert.True(run.Until(() => (int)run.Account["guild_battle"]["my_battle_count"] == 3));
            Assert.False(HeroUIStateInfo.Instance.gameObject.activeSelf);
            // Back and the exit box's OK leave the battle, after which the result screen has to
            // appear.
            run.Do("wait 2", "click TownBattleUI.OnBackButtonClick", "click ExitMessageBoxUI.OnOkButtonClick");
            Assert.True(run.Until(() => TownBattleResultUI.Instance && TownBattleResultUI.Instance.gameObject.activeInHierarchy));
            run.Do("click TownBattleResultUI.OnClickOk");
            // The screen shows the count as 3 of 3 once back.
            Assert.True(run.Until(() => run.Do("screen").Contains("label_my_battle_count: \"3/3\"")));
            // The own side is shown, named with its camp suffix.
            Assert.Contains("label_guild_name: \"Loopback Guild camp\"", run.Do("screen"));
            // The guild battle screen keeps its bar once the lobby is in, and back leaves it for the guild's.
            Assert.Contains("_label_TopInfoTitle: \"Guild battle\"", run.Do("screen"));
            // Back from the guild battle screen must land on the guild's main bar and close the
            // battle screen.
            run.Do("click TopInfoUI.OnBackButtonClick");
            Assert.Contains("_label_TopInfoTitle: \"Guild main\"", run.Do("screen"));
            Assert.False(GuildBattleUI.Instance.gameObject.activeSelf);
        }
    }
}
