/*
 * Each test opens a fresh GameRun in a using block and drives the game through text commands:
 * clicks on a Type.Method with an optional argument or on a scene path, "screen" for a text dump,
 * plus "wait", "account", "load", "key" and "send". Results are checked in two places: substrings
 * of the screen dump, which has forms such as path: "label", path: sprite=name and
 * button(disabled), and the account JSON in run.Account. The helpers stack so that AdventureLobby
 * leads to Ready, which leads to Fight, and each helper asserts that its screen arrived before the
 * next click. run.Until polls a condition, and the tests assert on its result rather than assuming
 * the condition became true.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Adventure quests, the battle, the challenge tower and the boss raid, played from the lobby.
public class BattleTests
{
    /// <summary>
    /// Unity's object-to-bool test on screen means a null or destroyed Instance keeps the poll
    /// going instead of throwing. The default wait is 20 seconds, and battles that must play out to
    /// a result pass 60.
    /// </summary>
    static bool Shown(GameRun run, MonoBehaviour screen, float seconds = 20) => run.Until(() => screen && screen.gameObject.activeInHierarchy, seconds);

    /// <summary>
    /// Takes a fresh screen dump on every poll, so text that appears several frames after a click
    /// is still found.
    /// </summary>
    static bool Shows(GameRun run, string text) => run.Until(() => run.Do("screen").Contains(text));

    /// <summary>
    /// Needs the main lobby to be showing, and opens area 0's stage list, where the stage slots
    /// live.
    /// </summary>
    static void AdventureLobby(GameRun run)
    {
        Assert.True(run.InLobby());
        run.Do("click MainLobbyUI.OnAdventureLobbyClick", "click QuestLobbyUI.OnClickArea0");
    }

    /// <summary>
    /// stage is the stage number handed to the slot's click handler; the ready screen must be shown
    /// before the helper returns.
    /// </summary>
    static void Ready(GameRun run, int stage)
    {
        AdventureLobby(run);
        run.Do("click AdvStageSllot.OnCliCkQuestButton " + stage);
        Assert.True(Shown(run, AdvReadyUI.Instance));
    }

    static void Fight(GameRun run, int stage, bool helper = false)
    {
        Ready(run, stage);
        run.Do("click AdvReadyUI.OnClickStartAdv");
        // The helper slot is clicked by its path under _friendListObj, so the list must hold at
        // least one child first, or that path would not exist yet.
        Assert.True(run.Until(() => AdvFriendListUI.Instance._friendListObj.transform.childCount > 0));
        if (helper)
            run.Do("click UIRoot/AdvFriendListUI/_friendListObj/AdvFriendListUI._advFriendSlotUIRes/_withButton");
        run.Do("click AdvFriendListUI.OnAdvStartButtonClick");
        // Returns only once the quest is in kPlaying, so callers can act on the live battle
        // straight away.
        Assert.True(run.Until(() => QuestManager.Instance.GetQuestState() == QuestState.kPlaying));
    }

    // The back button asks only once 3 s of real time have passed since the last cancel; the game
    // is held still meanwhile, or its fast frames could end the battle before the back comes.
    static void Back(GameRun run)
    {
        // The argument is a point in real time (realtimeSinceStartup), as the later calls that add
        // to the current value show. In a fresh run, 3.5 clears the 3 s gate with half a second to
        // spare.
        run.HoldUntil(3.5f);
        run.Do("click AdvQuestUI.OnBackButtonClick");
    }

    /// <summary>
    /// The seeded account starts with 1000 gems, as the tower test's lost case shows.
    /// </summary>
    static int Gem(GameRun run) => (int)run.Account["user"]["gem"];

    [Fact]
    public void QuestLobbyShowsStarsLocksUnreachedStagesAndGivesTheStarReward()
    {
        using (GameRun run = new GameRun())
        {
            AdventureLobby(run);
            // Slots are sorted by stage number, so index 0 is stage 1. Stars 3, 2, 0, 0 and locks
            // false, false, false, true mean stages 1 and 2 have stars, stage 3 is open but
            // unstarred, and stage 4 is locked.
            AdvStageSllot[] slots = Object.FindObjectsOfType<AdvStageSllot>().OrderBy(s => s.Stage_Data.StageNum).ToArray();
            Assert.Equal(new[] { 3, 2, 0, 0 }, slots.Select(s => s.sprite_star_icon.Count(i => i.gameObject.activeSelf)));
            Assert.Equal(new[] { false, false, false, true }, slots.Select(s => s.sprite_lock.gameObject.activeSelf));
            // A click on locked stage 4, followed by a second of waiting, must leave the ready
            // screen closed.
            run.Do("click AdvStageSllot.OnCliCkQuestButton 4", "wait 1");
            Assert.False(AdvReadyUI.Instance.gameObject.activeSelf);
            run.Do("click QuestLobbyUI.GetStarRewardClick");
            // The reward index goes from 0 to 1, and gems rise from 1000 to 1100.
            Assert.True(run.Until(() => (int)run.Account["user"]["adv_star_reward"] == 1));
            Assert.Equal(1100, Gem(run));
        }
    }

    [Fact]
    public void ReadyShowsTheStageRefusesAnUnstarredSweepAndSweepsAClearedStage()
    {
        using (GameRun run = new GameRun())
        {
            Ready(run, 2);
            string screen = run.Do("screen");
            Assert.Contains("label_stage_name: \"Goblin Camp\"", screen);
            Assert.Contains("obj_reward_item_list_slot/_label_Name: \"Archer\"", screen);
            Assert.Contains("obj_reward_item_list_slot/_label_Name: \"Iron Sword\"", screen);
            // Stage 2 has only two stars, as the lobby test shows, so the sweep is refused with
            // the lock message.
            run.Do("click AdvReadyUI.OnCleanUpButton_1");
            Assert.True(Shows(run, "_labelMessage: \"Adventure sweep play lock: 3\""));
            // Dismiss the message, go back through the top bar, reopen area 0, and pick three-star
            // stage 1, which may be swept.
            run.Do("click MessageBoxUI.OnOkButtonClick", "click TopInfoUI.OnBackButtonClick", "click QuestLobbyUI.OnClickArea0", "click AdvStageSllot.OnCliCkQuestButton 1");
            Assert.True(Shown(run, AdvReadyUI.Instance));
            run.Do("click AdvReadyUI.OnCleanUpButton_1", "click MessageBoxUI.OnOkButtonClick");
            Assert.True(Shown(run, AdvCleanUpResultPopup.Instance));
            // One sweep of stage 1 pays 80 gold, so gold goes from 50000 to 50080; the same 80 per
            // clear shows up in the auto-repeat test.
            Assert.Contains("AdvCleanUpResultPopup/_label_Gold: \"80\"", run.Do("screen"));
            Assert.Equal(4, (int)run.Account["user"]["sweep_point"]);
            Assert.Equal(50080, (int)run.Account["user"]["gold"]);
        }
    }

    // Auto-repeat of a 3-star stage: each clear's result starts the next run, until the limit stops it.
    [Fact]
    public void AutoRepeatReplaysTheClearedStageUpToItsLimit()
    {
        using (GameRun run = new GameRun())
        {
            Ready(run, 1);
            // Lowers the table's limit in memory before auto-repeat starts, so the popup reads 1/2
            // and the run stops after two clears.
            Table<GlobalTableData>.GetProperty("AdvRepeatPlayMaxCount").Note = 2;
            run.Do("click AdvReadyUI.OnAutoRepeatButton", "click MessageBoxUI.OnOkButtonClick");
            Assert.True(Shows(run, "_autoRepeat_Popup/_label_autoRepeatCount: \"Adventure auto repeat count 1/2\""));
            // The wait is 360 s because each repeat plays a whole battle before the next one
            // begins.
            Assert.True(run.Until(() => QuestManager.Instance._adv_auto_count == 2, 360));
            Assert.True(Shows(run, "_labelMessage: \"Adventure auto repeat limit\\n[FFFF00]2/2[-]\""));
            Assert.False(QuestManager.Instance.IsAutoRepeat);
            // Two clears at 80 gold each: 50000 + 2 × 80 = 50160.
            Assert.Equal(50160, (int)run.Account["user"]["gold"]);
        }
    }

    [Fact]
    public void StageIsFoughtWithAHelperToItsResultAndTheNextStageOpens()
    {
        using (GameRun run = new GameRun())
        {
            // Sets the account exp so that this clear's exp brings the level-up popup that is
            // asserted after the reward screen.
            run.Do("account user.accountInfo.exp 990");
            Fight(run, 3, true);
            // Brings in the helper chosen in Fight, then checks that it is named, active and has
            // its base attack skill set.
            run.Do("click AdvQuestUI.CallFriendHero");
            Assert.Equal("Friend1", AdvFriendListUI.Instance._friendHeroInfo.nickname);
            Assert.True(PlayerManager.Instance.FriendHero.gameObject.activeSelf);
            Assert.NotNull(PlayerManager.Instance.FriendHero._baseAttackSkillProproperty[0]);
            Assert.True(Shown(run, AdvQuestResultUI.Instance, 60));
            Assert.Contains("_label_Success_CurrentArea: \"Wolf Den\"", run.Do("screen"));
            Assert.True(Shows(run, "AdvQuestResultUI/_getItem1/_icon: sprite=icon_ore"));
            // The gather event counts this clear as 1; a stage that is given up leaves it at 0.
            Assert.Equal(1, (int)run.Account["gather_events"][0]["gather_count"]);
            Assert.Equal(101003, (int)run.Account["user"]["adv_clear_index"]);
            // The star record is keyed by area index "0", then by stage id, and 101003 is stage 3,
            // since stage ids start at 101001.
            Assert.Equal(3, (int)run.Account["user"]["adv_area_info"][0]["levelGetStarCount"]["0"]["101003"]);
            // The level-up popup comes only after the clear reward is hidden; "next" then opens
            // stage 4's ready screen.
            run.Do("click QuestClearRewardUI.Hide");
            Assert.True(Shown(run, AccountLevelUpPopup.Instance));
            run.Do("click AdvQuestUI.OnNextAdventurePlayClick");
            Assert.True(Shows(run, "label_stage_name: \"King's Hall\""));
        }
    }

    [Fact]
    public void GivingUpFailsTheStageWithATipAndReplayReturnsToItsReadyScreen()
    {
        using (GameRun run = new GameRun())
        {
            Fight(run, 2);
            run.Do("click AdvQuestUI.OnClickSpeedUp");
            // The speed-up button doubles Time.timeScale from 1 to 2.
            Assert.Equal(2f, Time.timeScale);
            Back(run);
            // While the exit box is up, every character except portals is in eWait, which means
            // the battle is held.
            Assert.All(CharacterManager.Instance.GetCharacters().Where(c => !c._isPortal), c => Assert.Equal(CharacterStateType.eWait, c.GetStateType()));
            run.Do("click ExitMessageBoxUI.OnOkButtonClick");
            Assert.True(Shown(run, AdvQuestResultUI.Instance));
            string screen = run.Do("screen");
            Assert.Contains("_label_ResultTiele: \"Adventure quest result fail title\"", screen);
            Assert.Equal(0, (int)run.Account["gather_events"][0]["gather_count"]);
            // Only checks that the tip title label exists, since its text is not pinned down.
            Assert.Contains("_result_Tip_UI/_label_Tip_Title: \"", screen);
            // The detail tip's text is read from the dump taken right after the tip is clicked.
            Assert.Contains("_detailTipUI/_label_Tip_Title: \"Level up your heroes\"", run.Do("click AdvQuestTipUI.OnClickTip", "screen"));
            // Replay returns to the same stage's ready screen, which is stage 2, Goblin Camp.
            run.Do("click AdvQuestUI.OnReplayGameClick");
            Assert.True(Shows(run, "label_stage_name: \"Goblin Camp\""));
        }
    }

    // A lone priest on Troll Bridge dies: the stage is lost as a give-up is.
    [Fact]
    public void AWipedPartyFailsTheStage()
    {
        using (GameRun run = new GameRun())
        {
            // The account edits mark area 1 as reached and opened, and leave a party with a single
            // nonzero entry, in its first slot.
            run.Do("account user.adv_clear_index 102001", "account user.adv_area_info[1].isOpen true", "account hero_inven.party [[5,0,0],[0,0,0],[0,0,0]]");
            Assert.True(run.InLobby());
            run.Do("click MainLobbyUI.OnAdventureLobbyClick", "click QuestLobbyUI.OnClickArea1", "click AdvStageSllot.OnCliCkQuestButton 2");
            Assert.True(Shown(run, AdvReadyUI.Instance));
            // No helper is picked, and there is no wait for the friend list as in Fight, because
            // the start button is clicked at once.
            run.Do("click AdvReadyUI.OnClickStartAdv", "click AdvFriendListUI.OnAdvStartButtonClick");
            Assert.True(Shown(run, AdvQuestResultUI.Instance, 60));
            // The loss comes from every player hero being dead, not from a give-up.
            Assert.True(PlayerManager.Instance.PlayerHeroAllDead());
            Assert.Contains("_label_ResultTiele: \"Adventure quest result fail title\"", run.Do("screen"));
        }
    }

    [Fact]
    public void ShardsGetANormalMonsterAndNotABossShort()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            // Tab group 1 is looked at only for its area name; the summons are then made from
            // group 0.
            run.Do("click MainLobbyUI.OnAdventureLobbyClick", "click ShardUI.OnClickShardPanel", "click UIRoot/QuestLobbyUI/ShardUI/Tab_ShardMenu_Group1");
            Assert.Contains("ShardUI/_TextAreaName0: \"Rocky Hills\"", run.Do("screen"));
            int heroes = run.Account["heroes"].Count();
            // The boss summon is clicked while short of shards and must open no message box, so
            // nothing is offered.
            run.Do("click UIRoot/QuestLobbyUI/ShardUI/Tab_ShardMenu_Group0", "click UIRoot/QuestLobbyUI/ShardUI/_shardPanel/GetBossButton");
            Assert.False(MessageBoxUI.Instance.gameObject.activeSelf);
            run.Do("click UIRoot/QuestLobbyUI/ShardUI/_shardPanel/GetNormalButton", "click MessageBoxUI.OnOkButtonClick");
            // The normal summon is confirmed, the shard count shown becomes 5, and exactly one
            // hero is added to the account.
            Assert.True(Shows(run, "ShardUI/_TextMyShardCount: \"5\""));
            Assert.Equal(heroes + 1, run.Account["heroes"].Count());
        }
    }

    [Fact]
    public void TestScenesLoadAndRun()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(run.InLobby());
            // Loads the map test scene, presses F7 and the left mouse button, and gives the scene
            // 2 s to move its main object and the camera away from the origin.
            run.Do("load MapTestScene", "key F7", "key Mouse0", "wait 2");
            Assert.Equal(0f, MotionBlur.Instance.blurAmount);
            Assert.NotEqual(Vector3.zero, MapTestSceneMain.Instance.transform.position);
            Assert.NotEqual(Vector3.zero, Camera.main.transform.position);
            run.Do("load TestScene");
            // TestScene counts as running once its FPS label is drawn.
            Assert.True(run.Until(() => run.Do("screen").Contains("_labelFPS: \"Screen W")));
        }
    }

    // The battle's rules: a hit takes hit points, a skill starts its cool time, a boss is unhurt
    // while it appears, and a pause holds everyone.
    [Fact]
    public void BattleRulesForHitsSkillsTheBossAndThePause()
    {
        using (GameRun run = new GameRun())
        {
            Fight(run, 1);
            Character hero = PlayerManager.Instance.GetPlayCharacter();
            Character mob = CharacterManager.Instance.GetCharacters().First(c => c._isEnemy && !c._isPortal);
            int hp = mob._hp;
            // Damage is called directly with one base attack; the hp that results must lie between
            // 0 and one below where it started.
            mob.Damage(hero, 0, hero._baseAttackSkillProproperty[0], 1);
            Assert.InRange((int)mob._hp, 0, hp - 1);
            // The skill button is clicked only once skill 0 is usable; the cool time that follows
            // is then read from slot 0.
            Assert.True(run.Until(() => hero.IsEnabledUseSkill(0)));
            run.Do("click AdvQuestUI.OnSkill1");
            Assert.True(run.Until(() => hero._skillCoolTime[0]._waitCoolTime > 0f));
            // While the boss's entrance is playing, the same direct hit must leave the boss's hp
            // exactly as it was.
            Assert.True(run.Until(() => QuestManager.Instance._isBossAppearPlaing));
            Character boss = CharacterManager.Instance.GetCharacters().First(c => c._isBoss);
            hp = boss._hp;
            boss.Damage(hero, 0, hero._baseAttackSkillProproperty[0], 1);
            Assert.Equal(hp, (int)boss._hp);
            Back(run);
            Assert.True(QuestManager.Instance.IsPause);
            // Cancelling the exit box lifts the pause, and at least one character leaves eWait.
            run.Do("click ExitMessageBoxUI.OnCancelButtonClick");
            Assert.False(QuestManager.Instance.IsPause);
            Assert.Contains(CharacterManager.Instance.GetCharacters(), c => c.GetStateType() != CharacterStateType.eWait);
        }
    }

    // A swap brings the tapped hero to the front; the hero swapped out keeps a slot, shown and waiting on its cooldown.
    [Fact]
    public void ASwappedOutHerosSlotIsShownAndWaitsOnItsCooldown()
    {
        using (GameRun run = new GameRun())
        {
            Fight(run, 3);
            // Tapping slot 2 moves the archer to slot 1, and the knight takes slot 2, disabled and
            // showing a cooldown label.
            string screen = run.Do("click PartyHeroSlot.OnHeroSlotClick 2", "screen");
            Assert.Contains("AdvQuestUI/PartyHeroSlot1/_iconSprite: sprite=hero_archer", screen);
            Assert.Contains("AdvQuestUI/PartyHeroSlot2: button(disabled)", screen);
            Assert.Contains("AdvQuestUI/PartyHeroSlot2/_iconSprite: sprite=hero_knight", screen);
            Assert.Contains("AdvQuestUI/PartyHeroSlot2/_coolTimeLabel: \"", screen);
        }
    }

    // Recovery ticks on real time and the slot's cooldown on game time, so a held game lets a tick
    // come due while the cooldown still runs.
    [Fact]
    public void ABenchedHeroRecoversHPOnlyOnceHisSlotsCooldownIsOver()
    {
        using (GameRun run = new GameRun())
        {
            Fight(run, 3);
            Character knight = PlayerManager.Instance.GetPlayCharacter();
            // The knight fights at the front at first; its hp is cut to half of its maximum,
            // rounded down, to give recovery room to show.
            int half = (int)knight._maxHp / 2;
            knight._hp = half;
            run.Do("click PartyHeroSlot.OnHeroSlotClick 2");
            // Real time is held one recovery interval plus 0.5 s ahead, while game time stands
            // still, so a recovery tick is due but the slot's cooldown has not run.
            run.HoldUntil(Time.realtimeSinceStartup + knight._recoverTime + 0.5f);
            // The 0.1 s wait lets game frames run, so the due tick gets its chance to apply.
            run.Do("wait 0.1");
            Assert.True(AdvQuestUI.Instance.IsPartyHeroWaitCoolTime(0));
            Assert.Equal(half, (int)knight._hp);
            // Once the cooldown is over, the same hold-and-wait must raise hp above half.
            Assert.True(run.Until(() => !AdvQuestUI.Instance.IsPartyHeroWaitCoolTime(0)));
            run.HoldUntil(Time.realtimeSinceStartup + knight._recoverTime + 0.5f);
            run.Do("wait 0.1");
            Assert.True((int)knight._hp > half);
        }
    }

    /// <summary>
    /// Opens the challenge tower from the adventure lobby and asserts that it is shown.
    /// </summary>
    static void Tower(GameRun run)
    {
        AdventureLobby(run);
        run.Do("click QuestLobbyUI.OnClickedChallenge");
        Assert.True(Shown(run, ChallengeTowerUI.Instance));
    }

    [Fact]
    public void TowerShowsFloorsClearedCurrentAndLocked()
    {
        using (GameRun run = new GameRun())
        {
            Tower(run);
            // Floors are sorted by local y, lowest first. The first three read cleared, open and
            // locked, so floor 1 is done and floor 2 is the current one.
            ChallengeSlot[] floors = Object.FindObjectsOfType<ChallengeSlot>().OrderBy(s => s.transform.localPosition.y).ToArray();
            Assert.Equal(new[] { true, false, false }, floors.Take(3).Select(f => f.ClearImg.activeSelf));
            Assert.Equal(new[] { false, true, false }, floors.Take(3).Select(f => f.OpenImg.activeSelf));
            Assert.Equal(new[] { false, false, true }, floors.Take(3).Select(f => f.LockImg.activeSelf));
        }
    }

    // A floor won gives its reward and opens the next; a floor whose clock runs out is lost.
    [Theory]
    [InlineData(180, true)]
    [InlineData(2, false)]
    public void TowerFloorIsWonInTimeOrLostAtTimeOut(int clearTime, bool won)
    {
        using (GameRun run = new GameRun())
        {
            Tower(run);
            // Floor 2's clear time in the table is set before the fight: 180 s leaves enough time
            // to win, and with 2 s the clock runs out.
            Table<ChallengeModeData>.GetProperty(2).ClearTime = clearTime;
            run.Do("click ChallengeSlot.OnClickedReady 2");
            Assert.True(Shown(run, ChallengeTowerReady.Instance));
            run.Do("click ChallengeTowerReady.OnClickStart");
            if (won)
            {
                Assert.True(Shown(run, ChallengeResult.Instance, 60));
                Assert.Contains("ChallengeResult/_label_rewardCount: \"40\"", run.Do("screen"));
            }
            else
                Assert.True(Shown(run, AdvQuestResultUI.Instance, 60));
            // A win moves challenge_floor from 2 to 3 and gems from 1000 to 1040, matching the 40
            // shown; a loss changes neither.
            Assert.Equal(won ? 3 : 2, (int)run.Account["user"]["challenge_floor"]);
            Assert.Equal(won ? 1040 : 1000, Gem(run));
        }
    }

    [Fact]
    public void BossRaidShowsItsBossAndIsFoughtWithTheBossHitPointsAndScore()
    {
        using (GameRun run = new GameRun())
        {
            AdventureLobby(run);
            run.Do("click QuestLobbyUI.OnClickBossRaid");
            Assert.Contains("BossRaidInfoUI/_label_BossName: \"Troll Raid\"", run.Do("screen"));
            run.Do("click BossRaidInfoUI.OnClickReady");
            Assert.Contains("BossRaidReadyUI/_bossSkillInfo0/_imgSkill: sprite=skill_smash", run.Do("screen"));
            run.Do("click BossRaidReadyUI.OnClickRaidStart");
            Assert.True(Shown(run, BossRaidbattleUI.Instance));
            run.Do("click BossRaidbattleUI.OnClickSpeedUp");
            Assert.Equal(2f, Time.timeScale);
            // The score rises during the fight, and the boss's hp bar is on screen.
            Assert.True(run.Until(() => BossRaidbattleUI.Instance._score > 0));
            Assert.Contains("BossHpBar", run.Do("screen"));
            // The boss is looked up while the raid is still on, so its maximum hp can be read
            // after the battle UI closes.
            Character boss = CharacterManager.Instance.GetCharacters().First(c => c._isBoss);
            // The raid is over when its battle UI hides; by then no boss may still be alive.
            Assert.True(run.Until(() => !BossRaidbattleUI.Instance.gameObject.activeSelf));
            Assert.DoesNotContain(CharacterManager.Instance.GetCharacters(), c => c._isBoss && !c.IsDead);
            // The boss falls to the heroes' hits alone: the score is the HP they took from it.
            Assert.Equal((int)boss._maxHp, (int)BossRaidbattleUI.Instance._score);
        }
    }
}
