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

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The title is the state's text from the message table; the lobby has no title and no back
    /// button.
    /// </summary>
    public void ChangeState(TopInfoUIState state)
    {
        _state = state;

        bool isLobby = state == TopInfoUIState.kMainLobbyUI;
        _button_BackButton.gameObject.SetActive(!isLobby);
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

    /// <summary>
    /// Leaves the screen that _state names for the one it was opened from: the shop and the
    /// management screens close themselves, the adventure screens step back to the adventure map,
    /// the castle goes back to the lobby map, and every other state returns to the main lobby.
    /// </summary>
    public void OnBackButtonClick()
    {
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
                QuestLobbyUI.Instance.Show();
                ChangeState(TopInfoUIState.kQuestLobby);
                break;
            case TopInfoUIState.kChallengeTowerReady:
                ChallengeTowerReady.Instance.Hide();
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
                PvpModeUI.Instance.Hide();
                ChangeState(TopInfoUIState.kMainLobbyUI);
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
                ChangeState(TopInfoUIState.kMainLobbyUI);
                break;
            case TopInfoUIState.kBossRaidReadyUI:
                BossRaidReadyUI.Instance.Hide();
                BossRaidInfoUI.Instance.Show();
                ChangeState(TopInfoUIState.kBossRaidInfoUI);
                break;
            default:
                ChangeState(TopInfoUIState.kMainLobbyUI);
                break;
        }
    }
}
