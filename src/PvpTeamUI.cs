/*
 * Controls the team battle screen as a singleton: ChangeState shows and hides the info, rank,
 * result, battle and reward panels for each PvpTeamUIState. The click handlers gate entry into a
 * match. A start attempt validates the team first, then checks play points; a failure raises a
 * message box whose button calls GoTeamSet or BuyKey by method name on this GameObject.
 * OnClickTeamManage runs a coroutine that refreshes the hero, equip and item inventories in that
 * order, opens the formation manager on its team tab, then hides this screen. Starting a match
 * also copies the current season point and rank to PvpTeamResultUI.
 */
using UnityEngine;
using System.Collections;

public class PvpTeamUI : MonoBehaviour {

    public enum PvpTeamUIState
    {
        kPvpTeamLobby,
        kPvpTeamPlay,
        kPvpTeamEnd,
        kPvpTeamResult,
        kpvpFriendPlay,
    }
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static PvpTeamUI Instance = null;

    /// <summary>
    /// Last state passed to ChangeState; read only by its switch.
    /// </summary>
    private PvpTeamUIState _state;
    /// <summary>
    /// Set to true by OnClickTeamManage; no code here resets it.
    /// </summary>
    public bool _returnFromTeamManage = false;


    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
            // The registered instance starts hidden and appears only through Show or ChangeState.
            this.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        this.gameObject.SetActive(true);

        // Each Show also asks the event popup UI for popups tied to the team battle place.
        if( BigSizeEventPopupUI.Instance != null )
            BigSizeEventPopupUI.Instance.Send_C2S_EventPopup( BigSizeEventPopupUI.EventPopupCallPlace.kTeamBattle );
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
	
	void OnEnable()
    {
        // Runs on every activation, so the tutorial step can start whenever the screen is shown
        // during a tutorial.
        if (TutorialUI.Instance != null && TutorialUI.Instance.IsTutorial())
        {
            TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kPvpTeamUI, this.gameObject);
        }
    }

    public void OnPvpTeamStartClick()
    {
        // Team validation comes first; play points are checked only for a valid team, and a failed
        // check prompts with a button that calls GoTeamSet.
        bool IsOk = HeroUIValidation.Instance.CheckTeamMemeberPvp(HeroUIValidation.Type.kStartPvpTeam);

        if(IsOk == false)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroPvpTeam_CheckMember"),
                                this.gameObject,
                                "GoTeamSet",
                                InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));
        }
        else
        {
            // Zero or negative pvp_play_point offers the BuyKey path instead of starting;
            // otherwise the match starts with _isJewel false.
            if (PvpTeamManager.Instance._pvpTeamInfo.pvp_play_point <= 0)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_TeamBattle_NotEnoughPP"), this.gameObject, "BuyKey", null);
            }
            else
            {
                OnPvpArenaStart(false);
            }
        }

    }

    public void BuyKey()
    {
        if (ShopUI.Instance != null)
            ShopUI.Instance.OnClickTopKeyButton();
    }

    public void GoTeamSet()
    {
        OnClickTeamManage();
    }

    /// <summary>
    /// Gem entry path. With no pvp_Jewel_Count left, it shows the ticket-use limit message; with
    /// fewer gems than the TeamMatchBuyTicketCost Note value, it shows the gem shortage message;
    /// otherwise it starts with _isJewel true. Example: a cost of 50 and 40 gems shows the shortage
    /// message.
    /// </summary>
    public void CheckCashPoint()
    {
        // 팀배틀 입장권 수량
        if (PvpTeamManager.Instance._pvpTeamInfo.pvp_Jewel_Count <= 0)
        {
            StartCoroutine(waitForMessageBoxFrame());
        }
        else
        if (UserInfo.Instance.UserInfoData.gem < Table<GlobalTableData>.GetProperty("TeamMatchBuyTicketCost").Note)
        {
            StartCoroutine(waitForMessageBoxBuyGem());

        }
        else
        {
            OnPvpArenaStart(true);
        }
    }

    IEnumerator waitForMessageBoxFrame()
    {
        // 이벤트상자가 동시에 뜨지 않기 위해서 아주잠시 딜레이를 준다.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PvpTeamMaxTicketUse"));

    }

    IEnumerator waitForMessageBoxBuyGem()
    {
        // 이벤트상자가 동시에 뜨지 않기 위해서 아주잠시 딜레이를 준다.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_PvpArena_NotEnough_Jewel"));
    }

    public void BuyGem()
    {
        if(ShopUI.Instance != null)
        {
            // Stores this object on the shop before opening the jewel tab and switching the top
            // bar to the shop state.
            ShopUI.Instance._saveActiveObject = this.gameObject;
            ShopUI.Instance.OnClickTopJewelButton();
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kShopUI);
        }
    }

    // @param _isJewel 다이아몬드(true)를 쓸것인지,그냥 입장권을 사용할지
    public void OnPvpArenaStart(bool _isJewel)
    {
        // Right after sending the start request, copies the current season point and rank into
        // PvpTeamResultUI as PreScore and PreRank.
        PvpTeamManager.Instance.Send_C2S_PvpTeamStart(_isJewel);

        PvpTeamResultUI.Instance.PreScore = PvpTeamManager.Instance._pvpTeamInfo.cur_season_point;
        PvpTeamResultUI.Instance.PreRank = PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank;
    }

    public void OnPvpTeamGetRewardClick()
    {
        if(PvpTeamManager.Instance._pvpTeamInfo != null)
        {
            // Reward codes: 0 requests previous-season info, 1 and 2 show the already-received and
            // no-data messages, and any other value is shown raw after ErrCode. A null info object
            // makes the click do nothing.
            switch (PvpTeamManager.Instance._pvpTeamInfo.pre_season_reward)
            {
                case 0:
                    PvpTeamManager.Instance.SendPvpTeamPreSeasonInfo();
                    break;
                case 1:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GetPvpTeamAlreadGetRewrad"));
                    break;
                case 2:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PvpTeamPreSeasonNoData"));
                    break;
                default:
                    MessageBoxUI.Instance.PushMessageBox("ErrCode : "+PvpTeamManager.Instance._pvpTeamInfo.pre_season_reward);
                    break;
            }
        }
    }

    public void OnPvpTeamRewardClick()
    {
        // Requests the GROUP reward list and shows the list panel without waiting for the reply.
        PvpTeamManager.Instance.Send_C2S_Pvp_Team_reward_List(PvpTeamRewardList.RewardState.GROUP);

        if (PvpTeamRewardList.Instance != null)
            PvpTeamRewardList.Instance.Show();
    }

    public void OnPvpTeamShowMyRankClick()
    {


        // Requests a rank page that puts the user third from the top when possible: rank 10 starts
        // the page at 8, while ranks 1 and 2 start at their own rank. If the rank UI is in neither
        // ALL nor SERVER state, the page starts at 1.
        int curRank = 1;
        if(PvpTeamRankUI.Instance._state == PvpTeamRankUI.RANKSTATE.ALL)
        {
            curRank = PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank;
        }
        else if(PvpTeamRankUI.Instance._state == PvpTeamRankUI.RANKSTATE.SERVER)
        {
            curRank = PvpTeamManager.Instance._pvpTeamInfo.cur_season_group_rank;
        }

        if (curRank < 3)
            PvpTeamRankUI.Instance.PvpTeamRankList_Send(curRank, PvpTeamRankUI.Instance.kMaxRankSlot);
        else
            PvpTeamRankUI.Instance.PvpTeamRankList_Send(curRank - 2, PvpTeamRankUI.Instance.kMaxRankSlot);
    
    }

    /// <summary>
    /// Stores the state and toggles the related singletons. kPvpTeamEnd only shows this screen,
    /// while kPvpTeamPlay and kpvpFriendPlay hide panels without hiding this screen.
    /// </summary>
    public void ChangeState(PvpTeamUIState state)
    {
        _state = state;

        switch (_state)
        {
            case PvpTeamUIState.kPvpTeamLobby:

                Show();
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpTeam);
                PvpTeamInfoUI.Instance.Show();

                // The view type is reset before Show, so the lobby opens on the rank list.
                PvpTeamRankUI.Instance._viewType = PvpTeamRankUI.ViewType.RANK;
                PvpTeamRankUI.Instance.Show();

                PvpTeamResultUI.Instance.Hide();
                PvpTeamBattleUI.Instance.Hide();

                break;
            case PvpTeamUIState.kPvpTeamPlay:
                PvpTeamRankUI.Instance.Hide();
                PvpTeamInfoUI.Instance.Hide();
                PvpTeamResultUI.Instance.Hide();
                break;
            case PvpTeamUIState.kPvpTeamEnd:
                Show();
                break;
            case PvpTeamUIState.kPvpTeamResult:
                Show();
                PvpTeamInfoUI.Instance.Hide();
                PvpTeamResultUI.Instance.Show();
                break;
            case PvpTeamUIState.kpvpFriendPlay:
                PvpTeamInfoUI.Instance.Hide();
                PvpTeamRankUI.Instance.Hide();
                PvpTeamRewardList.Instance.Hide();
                PvpTeamResultUI.Instance.Hide();
                PvpTeamBattleUI.Instance.Hide();
                break;

        }
    }

    public void OnClickTeamManage()
    {
        // 팀 돌아오기
        _returnFromTeamManage = true;
        // Restarting by name keeps only one formation-tab wait active.
        StopCoroutine("CoWaitClickFormationTab");
        StartCoroutine("CoWaitClickFormationTab", TGLFORMATIONENUM.kTeam);
    }

    public void ReturnFromTeamManage()
    {
        ChangeState(PvpTeamUIState.kPvpTeamLobby);
    }

    /// <summary>
    /// Requests the hero, equip and item inventories one at a time, polling each IsUpdate flag
    /// every 0.1 seconds before sending the next. If any of the three singletons is missing, it
    /// skips both the refresh and the management UI. It then waits until FormationManageUI is
    /// active, turns on the toggle at the index of the given state, and hides this screen.
    /// </summary>
    private IEnumerator CoWaitClickFormationTab(TGLFORMATIONENUM state)
    {
        // 인벤기다림
        if (HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
        {
            HeroInven.Instance.Send_C2S_Hero_Inven();

            while (!HeroInven.Instance.IsUpdate)
                yield return new WaitForSeconds(0.1f);

            EquipInven.Instance.Send_C2S_Equip_Inven();

            while(!EquipInven.Instance.IsUpdate)
                yield return new WaitForSeconds(0.1f);

            ItemInven.Instance.Send_C2S_Item_Inven();

            while (!ItemInven.Instance.IsUpdate)
                yield return new WaitForSeconds(0.1f);

            if(ManagementUI.Instance)
            {
                // Sets the callback run after management exits to the main lobby's handler before
                // the formation manager is added.
                ManagementUI.AfterExitManagementDel = MainLobbyUI.Instance.OnAfterHeroManagement;
                ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kFormationManageUI);
            }
        }

        while (!FormationManageUI.Instance.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(0.1f);
        }

        FormationManageUI.Instance._tglFormationBtns[(int)state].value = true;
        Hide();
    }
}
