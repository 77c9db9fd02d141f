using UnityEngine;

/// <summary>
/// The bar at the top of every screen: the screen's title and back button, the account's gold and
/// gems with their shop buttons. _state names the screen under it; entering kMainLobbyUI brings
/// the main lobby back, and the back button leaves the current screen.
/// </summary>
public class TopInfoUI : MonoBehaviour
{
    public enum TopInfoUIState
    {
        kNone,
        kMainLobbyUI,
        kQuestLobby,
        kHeroUIAdv,
        kHeroUIInfo,
        kHeroUIAdvTeam,
        kHeroUITeam,
        kHeroUIUp,
        kHeroUITransLevel,
        kHeroUITransLevel1,
        kHeroUIPvpTeamTeam,
        kHeroUIPvpArenaTeam,
        kHeroUITownBattleTeam,
        kHeroUITownBattleToShop,
        kHeroUIGuildBattleTeam,
        kHeroManageUI,
        kHeroEnchantUI,
        kEquipEnchantUI,
        kFormationManageUI,
        kSkillUpgrade,
        kCostumeListUI,
        kPictureBookUI,
        kShopUI,
        kFriendUI,
        kAchievementUI,
        kGuildMainUI,
        kGuildBattleUI,
        kGuildBattleMemberListUI,
        kGuildBattleWaitUI,
        kPvpMode,
        kPvpTeam,
        kPvpArena,
        kChallengeTowerUI,
        kChallengeTowerReady,
        kBossRaidInfoUI,
        kBossRaidReadyUI,
        kCastleLobby,
        kTownBattleLobby,
        kTownInfoUI,
        kTownObjectInfo,
        kItemCreateUI,
        kConstellationUI,
        kGuardianInfo,
        kGuardianUpgrade,
        kCastleBattleReadyUI,
        kCastleEnemyInfoUI,
        kCastleMissionUI,
        kCaatleMissionTeamUI,
        kCastleMissionEnemyInfoUI
    }

    public static TopInfoUI Instance = null;

    public TopInfoUIState _state = TopInfoUIState.kNone;

    public UIButton _button_BackButton;
    public UILabel _label_TopInfoTitle;
    public UILabel _label_Gold;
    public UILabel _label_Gem;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        UpdateGoldLabel();
        UpdateGemLabel();
    }

    /// <summary>The hero info keeps its bar (the transcendence's cancel hides it after showing the info).</summary>
    public void Hide()
    {
        if (_state != TopInfoUIState.kHeroUIInfo)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the bar with the state's title, its text from the message table; the lobby has no
    /// title and no back button.
    /// </summary>
    public void ChangeState(TopInfoUIState state)
    {
        _state = state;
        Show();

        bool isLobby = state == TopInfoUIState.kMainLobbyUI;
        _button_BackButton.gameObject.SetActive(!isLobby);
        _label_TopInfoTitle.gameObject.SetActive(true);
        _label_TopInfoTitle.text = isLobby ? string.Empty : InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_" + state.ToString());

        if (isLobby && MainLobbyUI.Instance != null && !MainLobbyUI.Instance.gameObject.activeSelf)
        {
            MainLobbyUI.Instance.Show();
        }
    }

    public void SetTitleLabel(string title)
    {
        _label_TopInfoTitle.text = title;
    }

    public void UpdateGoldLabel()
    {
        if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null)
            _label_Gold.text = UserInfo.Instance.UserInfoData.gold.ToString("N0");
    }

    public void UpdateGemLabel()
    {
        if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null)
            _label_Gem.text = UserInfo.Instance.UserInfoData.gem.ToString("N0");
    }

    public void OnGoldButtonClick()
    {
        ShopUI.Instance.OnClickTopGoldButton();
    }

    public void OnJewelButtonClick()
    {
        ShopUI.Instance.OnClickTopJewelButton();
    }

    /// <summary>The lobby of the scene: the castle lobby in the castle, else the main lobby.</summary>
    public void ShowLobby()
    {
        if (Application.loadedLevelName == "castle_lobby")
            CastleLobbyUI.Instance.Show();
        else
            ChangeState(TopInfoUIState.kMainLobbyUI);
    }

    /// <summary>
    /// Leaves the screen that _state names for the one it was opened from: the shop and the
    /// management screens close themselves, the adventure screens step back to the adventure map,
    /// the castle goes back to the lobby map, the castle's and the guild battle's inner screens
    /// step back to the screen under them (a hero screen over a battle's screen closes first, and
    /// a battle's enemy info cancels the battle), the screens named below close themselves for the
    /// lobby they came from, and every other state returns to the lobby of the scene.
    /// </summary>
    public void OnBackButtonClick()
    {
        // A visit closes first, for the screen it was opened from.
        if (SomeoneUI.Instance != null && SomeoneUI.Instance.IsEnable)
        {
            SomeoneUI.Instance.OnClickClose();
            return;
        }

        switch (_state)
        {
            case TopInfoUIState.kMainLobbyUI:
                break;
            case TopInfoUIState.kShopUI:
                ShopUI.Instance.HideBeforeCheck();
                break;
            case TopInfoUIState.kHeroManageUI:
            case TopInfoUIState.kHeroEnchantUI:
            case TopInfoUIState.kEquipEnchantUI:
            case TopInfoUIState.kFormationManageUI:
                if (ManagementUI.Instance != null && ManagementUI.Instance.CurrentManageUI != null)
                    ManagementUI.Instance.CurrentManageUI.TopInfoBack();
                else
                    ChangeState(TopInfoUIState.kMainLobbyUI);
                break;
            case TopInfoUIState.kHeroUIAdv:
                AdvReadyUI.Instance.Hide();
                QuestLobbyUI.Instance.Show();
                ChangeState(TopInfoUIState.kQuestLobby);
                break;
            case TopInfoUIState.kChallengeTowerUI:
                ChallengeTowerUI.Instance.Hide();
                if (ChallengeTowerUI.Instance._initType == ChallengeTowerUI.ChallengeInItType.PvpMode)
                {
                    PvpModeUI.Instance.Show();
                    break;
                }
                QuestLobbyUI.Instance.Show();
                ChangeState(TopInfoUIState.kQuestLobby);
                break;
            case TopInfoUIState.kChallengeTowerReady:
                ChallengeTowerReady.Instance.Hide();
                ChallengeTowerUI.Instance.Show(ChallengeTowerUI.Instance.c_info, ChallengeTowerUI.Instance._initType);
                ChangeState(TopInfoUIState.kChallengeTowerUI);
                break;
            case TopInfoUIState.kQuestLobby:
                QuestLobbyUI.Instance.Hide();
                ChangeState(TopInfoUIState.kMainLobbyUI);
                break;
            case TopInfoUIState.kPictureBookUI:
                PictureBookUI.Instance.Hide();
                ChangeState(TopInfoUIState.kMainLobbyUI);
                break;
            case TopInfoUIState.kFriendUI:
                FriendUI.Instance.Hide();
                ChangeState(TopInfoUIState.kMainLobbyUI);
                break;
            case TopInfoUIState.kTownObjectInfo:
                TownObjectInfoUI.Instance.Hide();
                ChangeState(TopInfoUIState.kCastleLobby);
                break;
            case TopInfoUIState.kCastleLobby:
                CastleLobbyUI.Instance.Hide();
                TownInfo.Instance.LoadTownLobby();
                break;
            case TopInfoUIState.kPvpMode:
                PvpModeUI.Instance.OnClickBack();
                break;
            case TopInfoUIState.kPvpTeam:
            case TopInfoUIState.kPvpArena:
                // From a match's result the arena map is left for the lobby map.
                PvpTeamUI.Instance.ChangeState(PvpTeamUI.PvpTeamUIState.kpvpFriendPlay);
                PvpTeamUI.Instance.Hide();
                PvpArenaUI.Instance.Hide();
                if (Application.loadedLevelName != "main_lobby_01")
                    TownInfo.Instance.LoadTownLobby();
                else
                    PvpModeUI.Instance.Show();
                break;
            case TopInfoUIState.kBossRaidInfoUI:
                BossRaidReadyUI.Instance.Hide();
                BossRaidInfoUI.Instance.Hide();
                if (BossRaidInfoUI.Instance._initType == BossRaidInfoUI.BossInitType.PvpMode)
                    PvpModeUI.Instance.Show();
                else if (BossRaidInfoUI.Instance._initType == BossRaidInfoUI.BossInitType.QuestLobby)
                {
                    QuestLobbyUI.Instance.Show();
                    ChangeState(TopInfoUIState.kQuestLobby);
                }
                else
                    ChangeState(TopInfoUIState.kMainLobbyUI);
                break;
            case TopInfoUIState.kBossRaidReadyUI:
                BossRaidReadyUI.Instance.Hide();
                BossRaidInfoUI.Instance.Show();
                ChangeState(TopInfoUIState.kBossRaidInfoUI);
                break;
            case TopInfoUIState.kGuildMainUI:
                // The dispatch picker and the support screen close first, as their own closes do.
                if (GuildMakeUI.Instance.gameObject.activeSelf)
                    GuildMakeUI.Instance.OnClickClose();
                else if (GuildSupportUI.Instance.gameObject.activeSelf)
                    GuildSupportUI.Instance.OnClickClose();
                else
                {
                    GuildUI.Instance.Hide();
                    GuildMainUI.Instance.OnClickClose();
                }
                break;
            case TopInfoUIState.kAchievementUI:
                AchievementUI.Instance.OnClickClose();
                break;
            case TopInfoUIState.kCostumeListUI:
                CostumeUI.Instance.Hide();
                ChangeState(TopInfoUIState.kMainLobbyUI);
                break;
            case TopInfoUIState.kTownInfoUI:
                TownInfoUI.Instance.Hide();
                break;
            case TopInfoUIState.kCastleMissionUI:
                CastleMissionUI.Instance.Hide();
                break;
            case TopInfoUIState.kCastleBattleReadyUI:
                // The hero screen it opened (no main team) closes for it; from the castle lobby,
                // Hide brings the castle lobby back, and from the PvP mode choice it goes back to it.
                if (HideHeroScreen())
                    break;
                CastleBattleUI.Instance.Hide();
                if (_state == TopInfoUIState.kCastleBattleReadyUI && PvpModeUI.Instance.IsPvpModeUI)
                    PvpModeUI.Instance.Show();
                else if (_state == TopInfoUIState.kCastleBattleReadyUI)
                    ChangeState(TopInfoUIState.kMainLobbyUI);
                break;
            case TopInfoUIState.kCastleMissionEnemyInfoUI:
                CastleMissionTeamUI.Instance.Hide();
                CastleMissionEnemyInfoUI.Instance.Hide();
                ChangeState(TopInfoUIState.kCastleMissionUI);
                break;
            case TopInfoUIState.kCaatleMissionTeamUI:
                CastleMissionTeamUI.Instance.OnClickExit();
                ChangeState(TopInfoUIState.kCastleMissionEnemyInfoUI);
                break;
            case TopInfoUIState.kCastleEnemyInfoUI:
                CastleBattleEnemyInfoUI.Instance.OnClickCancel();
                break;
            case TopInfoUIState.kGuildBattleWaitUI:
                GuildBattleEnemyInfoUI.Instance.OnTownBattleCancelClick();
                break;
            case TopInfoUIState.kGuildBattleUI:
                // The hero screen of an enemy castle closes for it.
                if (HideHeroScreen())
                    break;
                GuildBattleUI.Instance.Hide();
                GuildUI.Instance.Show();
                break;
            case TopInfoUIState.kGuildBattleMemberListUI:
                GuildBattleMemberListUI.Instance.Hide();
                GuildBattleUI.Instance.Show();
                break;
            case TopInfoUIState.kGuardianInfo:
                // The grade info closes for the guardian screen it was opened from.
                if (GuardianInfoUI.Instance.gameObject.activeSelf)
                    GuardianInfoUI.Instance.Hide();
                else
                    GuardianUI.Instance.OnClickClose();
                break;
            case TopInfoUIState.kGuardianUpgrade:
                GuardianUpgradeUI.Instance.Hide();
                ChangeState(TopInfoUIState.kGuardianInfo);
                break;
            case TopInfoUIState.kItemCreateUI:
            case TopInfoUIState.kConstellationUI:
                // Both open from the main lobby and from the castle lobby.
                ItemCreateResult.Instance.Hide();
                ItemCreateUI.Instance.Hide();
                ConstellationUI.Instance.Hide();
                ShowLobby();
                break;
            case TopInfoUIState.kHeroUIInfo:
                HeroUIStateInfo.Instance.Hide();
                ShowLobby();
                break;
            case TopInfoUIState.kSkillUpgrade:
                // The skill upgrade and the hero info it was opened from close for the lobby.
                HeroSkillUpgradeUI.Instance.Hide();
                HeroUIStateInfo.Instance.Hide();
                ChangeState(TopInfoUIState.kMainLobbyUI);
                break;
            case TopInfoUIState.kHeroUITransLevel:
            case TopInfoUIState.kHeroUITransLevel1:
                HeroUIStateTransLevel.Instance.Hide();
                ChangeState(TopInfoUIState.kMainLobbyUI);
                break;
            default:
                ShowLobby();
                break;
        }
    }

    /// <summary>Closes the hero screen that a battle's screen opened over itself, if it is shown.</summary>
    bool HideHeroScreen()
    {
        if (!HeroUIStateInfo.Instance.IsActive())
            return false;
        HeroUIManager.Instance.Hide();
        return true;
    }
}
