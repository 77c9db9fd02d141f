using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// A first start, as the new PlayerPrefs file makes every GameRun.
    /// </summary>
    [Fact]
    public void StartReachesTheLobbyWithTheAccount()
    {
        using (GameRun run = new GameRun())
        {
            // A first start: the bundles load under the prologue, and the tables wait until it has played through.
            Assert.True(run.Until(() => PrologueUI.Instance && PrologueUI.Instance.gameObject.activeSelf && PrologueUI.Instance._skipButton.activeSelf));
            // The prologue's first label is already the text of prologue entry 1 while the login
            // state is still kBundleDownload.
            Assert.Equal(Table<PrologueTableData>.GetProperty(1).Text, PrologueUI.Instance._labels[0].text);
            Assert.Equal(LoginMain.LoginState.kBundleDownload, LoginMain.Instance._state);
            Assert.True(run.Until(() => LoginMain.Instance._state != LoginMain.LoginState.kBundleDownload));
            // After the download the prologue loops and a patch was needed; after a log-out at 598
            // the patch flag is false.
            Assert.True(PrologueUI.Instance.LoopPlay && ResourceManager.Instance._bNeedPatch);
            // The bundle version is written to the run's own PlayerPrefs file once the download is
            // done.
            Assert.Equal("1", PlayerPrefs.GetString("BundleVersion"));
            Assert.True(run.InLobby());
            string screen = run.Do("screen");
            Assert.Contains("\"" + (string)run.Account["user"]["nickname"] + "\"", screen);
            // N0 adds group separators in the current culture, so 50000 is matched as "50,000".
            // Leaving out the closing quote matches a prefix.
            Assert.Contains("TopInfoUI/_label_Gold: \"" + ((long)run.Account["user"]["gold"]).ToString("N0"), screen);
            Assert.Contains("TopInfoUI/_label_Gem: \"" + ((long)run.Account["user"]["gem"]).ToString("N0"), screen);
        }
    }

    [Fact]
    public void ActiveLoginNoticeIsShownAndKeptClosedForToday()
    {
        using (GameRun run = new GameRun())
        {
            // Both lists are keyed '4' here and the notice shows; the next test keys them '82' and
            // no notice is awaited.
            run.Account["notice"] = JObject.Parse("{isActive:true,img_url:[{'4':'http://127.0.0.1/n.png'}],link_url:[{'4':'http://127.0.0.1/n.html'}]}");
            Assert.True(run.Until(() => LoginMain.Instance && LoginMain.Instance._loginNoticeObj.activeSelf));
            // Ticking the today box before hiding makes the game write loginnotice0 to
            // PlayerPrefs, checked at 449.
            run.Do("click LoginMain/_loginNoticeObj/_noticeTodayViewCheck", "click LoginMain.HideNotice");
            Assert.True(run.InLobby());
            Assert.True(PlayerPrefs.HasKey("loginnotice0"));
        }
    }

    [Fact]
    public void ALoginNoticeWithNoLinkForThePlayersCountryIsPassedOver()
    {
        using (GameRun run = new GameRun())
        {
            run.Account["notice"] = JObject.Parse("{isActive:true,img_url:[{'82':'http://127.0.0.1/n.png'}],link_url:[{'82':'http://127.0.0.1/n.html'}]}");
            // Login has to go on to the lobby with no clicks on a notice.
            Assert.True(run.InLobby());
        }
    }

    [Fact]
    public void NewAccountNamesItselfAfterRefusals()
    {
        using (GameRun run = new GameRun())
        {
            // An empty nickname sends the login to MakeNicknameUI, not to the lobby.
            run.Account["user"]["nickname"] = "";
            Assert.True(run.Until(() => MakeNicknameUI.Instance && MakeNicknameUI.Instance.gameObject.activeSelf));
            // Empty, banned word (contained), slang (whole name), a character outside letters and digits.
            string[] refused = { "", "kPleaseEnterNickname", "RudeKnight", "SlangNickname", "Admin", "SlangNickname", "Sir Knight", "kInvalidNickname" };
            // Pairs of entries: the name typed at an even index and the expected message key after
            // it. For example, "Admin" is expected to show the SlangNickname text.
            for (int i = 0; i < refused.Length; i += 2)
            {
                run.Do("type MakeNicknameUI._nicknameInput " + refused[i], "click MakeNicknameUI.OnLoginButtonClick");
                // Keys starting with 'k' are system messages ("kInvalidNickname"); the others
                // ("SlangNickname") are in InGameMessageTable.
                string message = refused[i + 1][0] == 'k' ? InGameSystemMessage.GetPropertyFromLanguage(refused[i + 1]) : InGameMessageTable.GetPropertyFromLanguage(refused[i + 1]);
                Assert.Equal(message, MessageBoxUI.Instance._labelMessage.text);
                // The box is closed so the next typing and click reach the nickname screen.
                run.Do("click MessageBoxUI.OnOkButtonClick");
            }
            run.Do("type MakeNicknameUI._nicknameInput NewHero", "click MakeNicknameUI.OnLoginButtonClick");
            Assert.True(run.InLobby());
            // The accepted name has to reach both the server's account and the lobby's AccountUI
            // label.
            Assert.Equal("NewHero", (string)run.Account["user"]["nickname"]);
            Assert.Equal("NewHero", AccountUI.Instance._label_Nickname.text);
        }
    }

    [Fact]
    public void EscapeAtLoginOpensTheExitBoxAndAKickShowsItsMessage()
    {
        using (GameRun run = new GameRun())
        {
            // Escape is pressed while login is still running; cancelling the exit box lets login
            // go on to the lobby.
            run.Do("key Escape");
            Assert.Equal(InGameSystemMessage.GetPropertyFromLanguage("ExitGame"), ExitMessageBoxUI.Instance._labelMessage.text);
            run.Do("click ExitMessageBoxUI.OnCancelButtonClick");
            Assert.True(run.InLobby());
            Assert.False(ExitMessageBoxUI.Instance.gameObject.activeSelf);
            // A Kick packet pushed by the server with result 1 has to reopen the exit box with the
            // UserKick1 text.
            run.Do("send Kick {\"result\":1}");
            Assert.True(run.Until(() => ExitMessageBoxUI.Instance.gameObject.activeSelf));
            Assert.Equal(InGameSystemMessage.GetPropertyFromLanguage("UserKick1"), ExitMessageBoxUI.Instance._labelMessage.text);
        }
    }

    [Fact]
    public void LobbyButtonsOpenTheirScreensAndTheLobbyShowsItsParts()
    {
        using (GameRun run = new GameRun())
        {
            run.Account["user"]["isBuyMonthPackage"] = true;
            // new_sign is 32 (bit 5 only); the lobby must show the friends' new mark and not the
            // guild-support one.
            run.Account["new_sign"] = 1 << 5;
            Assert.True(run.InLobby());
            MainLobbyUI lobby = MainLobbyUI.Instance;
            Assert.True(run.Until(() => FriendUI.Instance.GetNewSign(FriendUI.NewSignType.kFriendNew)));
            Assert.True(lobby._spriteNewFriends[0].gameObject.activeSelf);
            Assert.False(lobby._spriteNewGuildSupport.gameObject.activeSelf);
            Assert.True(lobby._sprite_get_month_item.gameObject.activeSelf);
            // The lobby builder makes CH01 with no children, so the one child is a hero the game
            // placed.
            Assert.Equal(1, GameObject.Find("CH01").transform.childCount);
            lobby.OnClickMenuGuild();
            lobby.Show();
            // The scene wires tgl_shop and tgl_castle in group 0, so the handlers alone must close
            // the shop menu and clear tgl_shop when the castle opens.
            run.Do("click UIRoot/MainLobbyUI/tgl_shop");
            Assert.True(lobby.obj_shop_sub_menu.activeSelf);
            run.Do("click UIRoot/MainLobbyUI/tgl_castle");
            Assert.True(lobby.obj_castle_sub_menu.activeSelf);
            Assert.False(lobby.obj_shop_sub_menu.activeSelf || lobby.tgl_shop.value);
            run.Do("click MainLobbyUI.OnClickAttendEvent");
            // The already-attended message is the table format filled with the account's
            // attend_day.
            Assert.Equal(string.Format(InGameMessageTable.GetPropertyFromLanguage("Attend_Event_Already"), (int)run.Account["user"]["attend_day"]), MessageBoxUI.Instance._labelMessage.text);
            run.Do("click MessageBoxUI.OnOkButtonClick");
            // Each entry is "lobby handler, screen type": the click must show that screen within
            // five seconds.
            foreach (string pair in new[] { "OnAdventureLobbyClick QuestLobbyUI", "OnBattleButtonClick PvpModeUI", "OnStartGameOption GameOptionsUI",
                "OnFriendButtonClick FriendUI", "OnAchievementButtonClick AchievementUI", "OnClickItemManagement PictureBookUI",
                "OnClickHeroManagement HeroManageUI", "OnClickTeamManagement FormationManageUI", "OnClickShopButton ShopUI",
                "OnPlacementButtonClick TownObjectPlacementUI", "OnTownBattleLobbyClick CastleBattleUI", "OnEventButtonClick EventUI",
                "OnVipButtonClick VipUI", "OnAttendanceClick DailyRewardUI", "OnEventCollectButtonClick EventCollectUI", "OnCustumeButtonClick CostumeUI",
                "OnClickConstellation ConstellationUI", "OnClickEventPackage EventLinkUI", "OnCreateItemClick ItemCreateUI",
                "OnGuildButtonClick GuildUI", "OnClickHeroMixSelect HeroMixUI" })
            {
                string[] hs = pair.Split(' ');
                run.Do("click MainLobbyUI." + hs[0]);
                // The screen's static Instance is read by reflection from the type name in the
                // game's assembly.
                Component screen = (Component)typeof(MainLobbyUI).Assembly.GetType(hs[1]).GetField("Instance").GetValue(null);
                Assert.True(run.Until(() => screen.gameObject.activeInHierarchy, 5), pair);
                // The screen is hidden and the lobby shown again so that each click starts from
                // the lobby.
                screen.gameObject.SetActive(false);
                lobby.Show();
            }
        }
    }

    [Fact]
    public void BackLeavesTheScreenOpenedFromTheLobbyForTheLobby()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            foreach (string pair in new[] { "OnGuildButtonClick GuildUI", "OnCustumeButtonClick CostumeUI", "OnTownBattleLobbyClick CastleBattleUI",
                "OnCreateItemClick ItemCreateUI", "OnAchievementButtonClick AchievementUI", "OnClickConstellation ConstellationUI" })
            {
                string[] hs = pair.Split(' ');
                run.Do("click MainLobbyUI." + hs[0]);
                Component screen = (Component)typeof(MainLobbyUI).Assembly.GetType(hs[1]).GetField("Instance").GetValue(null);
                Assert.True(run.Until(() => screen.gameObject.activeInHierarchy, 5), pair);
                // TopInfoUI's back button must close the screen and put TopInfoUI back in its
                // lobby state.
                run.Do("click TopInfoUI.OnBackButtonClick");
                Assert.False(screen.gameObject.activeSelf, pair);
                Assert.True(MainLobbyUI.Instance.gameObject.activeSelf && TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kMainLobbyUI, pair);
            }
        }
    }

    [Fact]
    public void OptionsKeepTheirSettingsAndLogOutToTheLoginScene()
    {
        TextWriter stderr = Console.Error;
        // Standard error is redirected only around the help, coupon and log-out clicks, where
        // LAUNCHUI lines are expected, and restored at 594.
        StringWriter log = new StringWriter();
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            // StartScreens moved these toggles under the first options window, and each element is
            // named after its field plus its index.
            string w = "click UIRoot/GameOptionsUI/_windowMainOptions0/";
            // Type toggles 0 to 2 call the BGM, sound and screen handlers; the high graphic
            // toggle, the low frame toggle and push are clicked as well.
            run.Do("click MainLobbyUI.OnStartGameOption", "click UIRoot/GameOptionsUI/_toggleMainOptions0", w + "_toggleOptionType0", w + "_toggleOptionType1",
                w + "_toggleOptionType2", w + "_toggleOptionGraphic2", w + "_toggleOptionFrame0", "click GameOptionsUI.OnClickedPushAllamOnOff");
            Assert.Equal(new[] { "_txtOptionHigh", "_txtOptionLow" }.Select(InGameMessageTable.GetPropertyFromLanguage),
                new[] { GameOptionsUI.Instance.labels_Graphic_Option[2].text, GameOptionsUI.Instance.labels_Frame_Option[0].text });
            Assert.Equal(InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionTitle"), GameOptionsUI.Instance.label_mainTitle.text);
            Assert.Equal(ClientSocket.Instance._loginResult.userID, GameOptionsUI.Instance.label_PlayerID.text);
            // Music and sound off. Screen.sleepTimeout of -2 is Unity's
            // SleepTimeout.SystemSetting, and the low frame choice gives 25 fps.
            Assert.Equal(new[] { 0, 0, -2, 25 }, new[] { SoundManager.Instance.m_musicOnOff, SoundManager.Instance.m_soundOnOff, Screen.sleepTimeout, Application.targetFrameRate });
            // The same choices are kept in PlayerPrefs, with the high quality stored as 2.
            Assert.Equal(new[] { 0, 0, -2, 2, 25 }, new[] { "BGM", "SoundOnOff", "ScreenSleep", "Quality", "TargetFPS" }.Select(k => PlayerPrefs.GetInt(k)));
            Assert.Equal(StoveGameListener.PushStateEnum.kOff, StoveGameListener.Instance.PushState);
            Assert.Equal(InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn"), GameOptionsUI.Instance.label_Vibrate_OnOff.text);
            Assert.Equal(1, PlayerPrefs.GetInt("AlertEndBattle"));
            // Push is clicked again, and the fourth slot (index 3) of the country table is chosen
            // and confirmed.
            run.Do("click GameOptionsUI.OnClickedPushAllamOnOff", "click GameOptionsUI.OnClickedCountrySetting",
                "click UIRoot/GameOptionsUI/_msgBoxObjType2/table_Country/GameOptionsUI.pref_CountryObj/_toggleSlot 3", "click GameOptionsUI.OnClickedCountryChange");
            Assert.Equal(StoveGameListener.PushStateEnum.kOn, StoveGameListener.Instance.PushState);
            Assert.Equal(CountryTypeEnum.kJapan, CountryManager.GetCountry());
            // The change has to reach the server, which stores the country as 3.
            Assert.True(run.Until(() => (int?)run.Account["user"]["country"] == 3));
            run.Do("click GameOptionsUI.OnClickedStaff");
            // The credits table gets one child for each row of the staff table.
            Assert.Equal(Table<StaffTableData>.TableList.Count, GameOptionsUI.Instance.table_Staff.transform.childCount);
            Console.SetError(log);
            // Help and coupon are expected to print LAUNCHUI with ui_num 5 and 6. Confirming the
            // log-out returns to the login scene.
            run.Do("click GameOptionsUI.OnHelpClick", "click GameOptionsUI.OnCouponClick", "click GameOptionsUI.OnClickedLogOut", "click GameOptionsUI.OnClickedCommonMessageBoxOK");
            Assert.True(run.Until(() => LoginMain.Instance));
            Console.SetError(stderr);
            Assert.Contains("LAUNCHUI {\"ui_num\":5}", log.ToString());
            Assert.Contains("LAUNCHUI {\"ui_num\":6}", log.ToString());
            Assert.True(run.InLobby());
            Assert.False(ResourceManager.Instance._bNeedPatch);
            // The language choice uses the same table box: slot 1 is confirmed and the game logs
            // in again.
            run.Do("click MainLobbyUI.OnStartGameOption", "click GameOptionsUI.OnClickedLanguageSetting",
                "click UIRoot/GameOptionsUI/_msgBoxObjType2/table_Country/GameOptionsUI.pref_CountryObj/_toggleSlot 1", "click GameOptionsUI.OnClickedCountryChange");
            Assert.True(run.Until(() => LoginMain.Instance));
            Assert.True(run.InLobby());
            Assert.Equal(LanguageEnum.kKorean, LanguageManager.GetLanguage());
            run.Do("click MainLobbyUI.OnStartGameOption", "click UIRoot/GameOptionsUI/_toggleMainOptions0");
            // After the new login the toggles read the kept settings again.
            Assert.Equal(InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn"), GameOptionsUI.Instance.label_Vibrate_OnOff.text);
            // Type toggle 3 is wired to OnClickedAlertEndBattleOnOff, and it flips
            // label_Vibrate_OnOff and AlertEndBattle to off.
            run.Do(w + "_toggleOptionType3");
            Assert.Equal(InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff"), GameOptionsUI.Instance.label_Vibrate_OnOff.text);
            Assert.Equal(0, PlayerPrefs.GetInt("AlertEndBattle"));
        }
    }
}
