/*
 * Shows the team PvP summary panel: season countdown, play-point recharge countdown, season score,
 * rank and win rate, all read from PvpTeamManager.Instance._pvpTeamInfo. Show localizes the static
 * labels once, activates the object, runs UpdateInfo on the cached info and then asks the server
 * for fresh info. Enabling the object and resuming the app send that same request. UpdateInfo
 * restarts two coroutines that tick once a second, count the cached seconds fields down in place
 * and request info again when a counter reaches zero. Pressing and releasing the ticket button
 * opens and closes a tooltip through CommonUI.
 */
using UnityEngine;
using System.Collections;
using System;

public class PvpTeamInfoUI : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; later instances leave it unchanged.
	/// </summary>
	public static PvpTeamInfoUI Instance;
	
	#region UI array
	public GameObject _uiObj;
	
	public UILabel _staticLabel_PvpTeamEnd;
	public UILabel _staticLabel_PvpTeamMyRank;
	public UILabel _staticLabel_PvpTeamPlayPoint;
	public UILabel _staticLabel_PvpTeamRank;
	public UILabel _staticLabel_PvpTeamScore;
	public UILabel _staticLabel_PvpTeamWinRate;
	public UILabel _staticLabel_PvpArenaGrade;
	public UILabel _staticLabel_PvpteamGetReward;
	public UILabel _staticLabel_PvpteamReady;
	public UILabel _staticLabel_PvpteamReward;
	public UILabel _staticLabel_PvpteamShowMyRank;
	public UILabel _staticLabel_RankReward;
	
	public UILabel _label_PvpTeamEnd;
	public UILabel _label_PvpTeamMyRank;
	public UILabel _label_PvpTeamPlayPoint;
	public UILabel _label_PvpTeamScore;
	public UILabel _label_PvpTeamWinRate;
	public UILabel _label_PvpTeamPlayPointChargeTime;
	public UILabel _label_RankReward;
	
	public UISprite _image_PvpTeamMyGradeIcon;
	public UILabel _label_PvpTeamMyGradeText;
	
	public UISlider _timeSlider;
	public UISlider _ticketSlider;
	#endregion
	
	public UIButton _btnExplainTicket;
	public GameObject _objToolTipPosition;
	/// <summary>
	/// UI camera, looked up by name in Start when not assigned; the ticket tooltip needs it to map
	/// its anchor into screen space.
	/// </summary>
	Camera _mainCamera;
	
    /// <summary>
    /// Scratch values for UpdatePlayPointChargeTime: the elapsed part of the recharge period, the
    /// full period, and their ratio, which drives _ticketSlider.
    /// </summary>
    private float playPointSeconds;
    private float pvpTeamTicketChargeTime;
    private float pointSecondsGage;
	
	/// <summary>
	/// Makes Show run Localization only on its first call.
	/// </summary>
	private bool _isFirstShow = true;
	#region Localization
	public UILabel _staticLabel_rewardText;
	public UILabel _staticLabel_TeamSettingButton;
	#endregion
	void Awake()
	{
		// Only the first instance claims the singleton; a duplicate stays alive but cannot be
		// reached through Instance.
		if(Instance == null)
			Instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		_uiObj.SetActive(true);
		
		if( _mainCamera == null )
            _mainCamera = System.Array.Find (Camera.allCameras, (cam)=> cam.name == "UI Camera1");
	}
	
	#region Localization
	void Localization()
	{
		_staticLabel_PvpTeamEnd.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpTeamEnd");
		_staticLabel_PvpTeamMyRank.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpTeamMyRank");
		_staticLabel_PvpTeamPlayPoint.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpTeamPlayPoint");
		_staticLabel_PvpTeamRank.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpTeamRank");
		_staticLabel_PvpTeamScore.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpTeamScore");
		_staticLabel_PvpTeamWinRate.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpTeamWinRate");
		_staticLabel_PvpteamGetReward.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpteamGetReward");
		_staticLabel_PvpteamReady.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpteamReady");
		_staticLabel_PvpteamReward.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpteamReward");
		_staticLabel_PvpteamShowMyRank.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpteamShowMyRank");
		_staticLabel_PvpArenaGrade.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_PvpArenaGrade");
		
		_staticLabel_rewardText.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_PvPTeamRewardText");
		_staticLabel_TeamSettingButton.text = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage");
		
		_staticLabel_RankReward.text = InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamReward");
	}
	#endregion
	
	#region Cor update play point time & return Part stateType
	void OnApplicationPause( bool pauseStatus )
	{
		// Unity passes false on resume; the countdown coroutines do not advance while the app is
		// paused, so fresh info is requested.
		if( pauseStatus == false )
	    {
			PvpTeamManager.Instance.Send_C2S_PvpInfo();
		}// if(pauseStatus == false)
	}
	#endregion
	
	void OnEnable ()
	{
		// Every activation asks the server for current info; Show also sends one, so showing a
		// hidden panel issues two requests.
		PvpTeamManager.Instance.Send_C2S_PvpInfo();
	}

    /// <summary>
    /// Fills every label from the cached _pvpTeamInfo and restarts both countdowns; it sends no
    /// request itself, so the text is only as fresh as the last info received.
    /// </summary>
    public void UpdateInfo()
    {
		// The rank list, when present, gets the same info object so its own-rank row matches this
		// panel.
		if (PvpTeamRankUI.Instance != null) {
            PvpTeamRankUI.Instance.SetTeamRankListMyRank(PvpTeamManager.Instance._pvpTeamInfo);
        }
		
		// Info
		_label_PvpTeamPlayPoint.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamPlayPoint"),
			PvpTeamManager.Instance._pvpTeamInfo.pvp_play_point,
			Table<GlobalTableData>.GetProperty("TeamMatchFreeTicketCount").Note);
		_label_PvpTeamScore.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamScore"), PvpTeamManager.Instance._pvpTeamInfo.cur_season_point.ToString("#,##0"));
		// A player with no games this season sees the unranked and no-stats texts instead of rank,
		// win rate and reward.
		if (PvpTeamManager.Instance._pvpTeamInfo.cur_season_play_count > 0) {
            float myRank = 0.0f;
			// Which rank is shown follows the rank list's tab; with no rank list, or another
			// state, the rank and reward labels keep their previous text.
			if ( PvpTeamRankUI.Instance != null && PvpTeamRankUI.Instance._state == PvpTeamRankUI.RANKSTATE.ALL ) {
				// Percentile is rank over total players times 100, e.g. rank 50 of 2000 gives 2.5,
				// shown as "2.50".
				myRank = (float)PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank / (float)PvpTeamManager.Instance._pvpTeamInfo.
					cur_season_total_user_count * 100f;
				_label_PvpTeamMyRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeam_Rank"),
					PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank, myRank.ToString("F2"));
				// Looks up the reward row from both the absolute rank and the percentile and shows
				// the first reward item's name with its count; only the ALL tab updates this
				// label.
				PvPRankRewardtableData reward = PvPRankRewardtable.GetRewardData(PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank, 
					myRank, 0);
				_label_RankReward.text = string.Format("{0} {1}", Table<ItemTableData>.GetProperty(reward.RewardItemID_1).Name,
					reward.RewardItemCount_1);
            } else if (PvpTeamRankUI.Instance != null && PvpTeamRankUI.Instance._state == PvpTeamRankUI.RANKSTATE.GROUP) {
                myRank = (float)PvpTeamManager.Instance._pvpTeamInfo.cur_season_group_rank / (float)PvpTeamManager.Instance._pvpTeamInfo.
                    cur_season_group_total_user_count * 100f;
                _label_PvpTeamMyRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeam_Rank"),
                    PvpTeamManager.Instance._pvpTeamInfo.cur_season_group_rank, myRank.ToString("F2"));
            }
			
			// Win rate is wins over plays times 100, e.g. 30 wins of 40 plays gives 75; the loss
			// count is plays minus wins, here 10, not the stored loss field. With no wins and no
			// losses the label keeps its previous text.
			if (PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count > 0) {
                float rate = (float)PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count / (float)PvpTeamManager.Instance._pvpTeamInfo.cur_season_play_count * 100.0f;
                int loseCnt = PvpTeamManager.Instance._pvpTeamInfo.cur_season_play_count - PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count;
                _label_PvpTeamWinRate.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamWinRate"), rate.ToString("#.##"),
                    PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count.ToString("#,##0"), loseCnt.ToString("#,##0"));
            } else if (PvpTeamManager.Instance._pvpTeamInfo.cur_season_lose_count > 0) {
                float rate = (float)PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count / (float)PvpTeamManager.Instance._pvpTeamInfo.cur_season_play_count * 100.0f;
                int loseCnt = PvpTeamManager.Instance._pvpTeamInfo.cur_season_play_count - PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count;
                _label_PvpTeamWinRate.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamWinRate"), rate.ToString(), 
                    PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count.ToString("#,##0"), loseCnt.ToString("#,##0"));
            }
        } else {
			_label_PvpTeamMyRank.text = InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamUnRanked");
            _label_PvpTeamWinRate.text = InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamNotStats");
            _label_RankReward.text = InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamUnRanked");
        }
		// Stopping by name before starting keeps one copy of each countdown; without it, every
		// UpdateInfo call would add another coroutine and the counters would drop more than one
		// per second.
		base.StopCoroutine("UpdateSeasonEndTime");
		
		base.StartCoroutine("UpdateSeasonEndTime");
		
		base.StopCoroutine("UpdatePlayPointChargeTime");
		
		base.StartCoroutine("UpdatePlayPointChargeTime");
		
		// StartCoroutine runs each countdown up to its first yield at once, so the recharge
		// counter has already been shown and decremented once. This writes minutes and seconds
		// from that value, e.g. 125 gives 2 and 5, or the max text at zero or below, and it stands
		// until the coroutine's next step.
		if( PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds > 0 )
		{
			int min = PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds / 60;
			int second = PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds - min * 60;
			_label_PvpTeamPlayPointChargeTime.text = min + InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Minute") + " "
				+ second + InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second");
		}
		else
		{
			_label_PvpTeamPlayPointChargeTime.text = InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamPlayPointMax");
		}// if( _pvpTeamInfo.next_charge_pvp_play_point_seconds > 0 )
    }
	
	#region Update Countdown
	/// <summary>
	/// Each step recomputes the gauge, shows the remaining time, decrements the cached counter and
	/// requests info when it reaches zero. The do-while runs the body once even when the counter is
	/// already zero, showing the max text before it ends.
	/// </summary>
	IEnumerator UpdatePlayPointChargeTime()
    {
        do
        {
            // The table Note divided by 100 gives the full period, and the gauge is elapsed over
            // full. For example, a 600 period with 150 left gives 450/600 = 0.75.
            playPointSeconds = (Table<GlobalTableData>.GetProperty("TeamMatchTicketGiveTime").Note / 100f)
				- PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds;
            pvpTeamTicketChargeTime = (Table<GlobalTableData>.GetProperty("TeamMatchTicketGiveTime").Note / 100f);
            pointSecondsGage = playPointSeconds / pvpTeamTicketChargeTime;

            _ticketSlider.value = pointSecondsGage;
            if( PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds > 0 ) {
				_label_PvpTeamPlayPointChargeTime.text = GameUtil.GetTimeString(PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds);
			} else {
				_label_PvpTeamPlayPointChargeTime.text = InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamPlayPointMax");
			}

            // Decrements the shared info object in place, so every reader of _pvpTeamInfo sees the
            // live value; the request at zero refreshes it from the server.
            PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds--;// when minus time, server request pvp info
            if (PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds == 0)
                PvpTeamManager.Instance.Send_C2S_PvpInfo();

            yield return new WaitForSeconds(1);
        } while (PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds > 0);
    }
	
    /// <summary>
    /// Counts down the season end if it is set, otherwise the next season start, one second per
    /// step. It stops right after requesting new info when either reaches zero. With both at zero,
    /// the body only waits once and the loop ends.
    /// </summary>
    IEnumerator UpdateSeasonEndTime()
    {
        do
        {
            if (PvpTeamManager.Instance._pvpTeamInfo.cur_season_end_seconds > 0)
            {
                // The slider is the remaining time over one week of seconds (604800), e.g. 302400
                // left gives 0.5.
                _timeSlider.value = PvpTeamManager.Instance._pvpTeamInfo.cur_season_end_seconds / (7 * 24 * 60 * 60f);
                _label_PvpTeamEnd.text = string.Format("{0} {1}", GameUtil.GetTimeString(PvpTeamManager.Instance._pvpTeamInfo.cur_season_end_seconds),
					InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpEndMsg"));

                PvpTeamManager.Instance._pvpTeamInfo.cur_season_end_seconds--;
                    // when minus time, server request pvp info
                if (PvpTeamManager.Instance._pvpTeamInfo.cur_season_end_seconds == 0)
                {
                    PvpTeamManager.Instance.Send_C2S_PvpInfo();
                    // Leaves the loop without the one-second wait.
                    break;
                }
            }
            else if (PvpTeamManager.Instance._pvpTeamInfo.next_season_start_seconds > 0)
            {
                // Same pattern over two hours (7200 seconds), e.g. 3600 left gives 0.5.
                _timeSlider.value = PvpTeamManager.Instance._pvpTeamInfo.next_season_start_seconds / (2 * 60 * 60f);
                _label_PvpTeamEnd.text = string.Format("{0} {1}", GameUtil.GetTimeString(PvpTeamManager.Instance._pvpTeamInfo.next_season_start_seconds),
					InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpStartMsg"));

                PvpTeamManager.Instance._pvpTeamInfo.next_season_start_seconds--;
                    // when minus time, server request pvp info
                if (PvpTeamManager.Instance._pvpTeamInfo.next_season_start_seconds == 0)
                {
                    PvpTeamManager.Instance.Send_C2S_PvpInfo();
                    break;
                }
            }

            yield return new WaitForSeconds(1);
        } while (PvpTeamManager.Instance._pvpTeamInfo.cur_season_end_seconds > 0
            || PvpTeamManager.Instance._pvpTeamInfo.next_season_start_seconds > 0);
    }
	#endregion
	
	#region Ticket
	/// <summary>
	/// Press-and-hold help: places the ticket tooltip at the screen position of _objToolTipPosition
	/// as seen by the UI camera. Nothing is shown if the camera, CommonUI or either text is
	/// missing.
	/// </summary>
	public void OnPressTicket()
	{
		if(_mainCamera != null && CommonUI.Instance != null) {
			string title = InGameMessageTable.GetPropertyFromLanguage("PvpTeam_TicketName");
			string msg = InGameMessageTable.GetPropertyFromLanguage("PvpTeam_TicketExplain");
			if( !string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(msg) )
				CommonUI.Instance.ToolTip(title, msg, _mainCamera.name, _mainCamera.WorldToScreenPoint( _objToolTipPosition.transform.position ) );
        }
	}// OnPressTicket()
	
	/// <summary>
	/// Releasing closes the tooltip through CommonUI's close-button handler.
	/// </summary>
	public void OnReleaseTicket()
	{
		if (CommonUI.Instance != null) {
            CommonUI.Instance.OnClickCloseButton();
        }
	}// OnReleaseTicket()
	#endregion
	
	#region ButtonEvent
    /// <summary>
    /// Toggles the rank list between the TEAM and RANK views and shows it; unlike UpdateInfo, this
    /// expects PvpTeamRankUI.Instance to exist.
    /// </summary>
    public void OnClickRankInfo()
    {
		if ( PvpTeamRankUI.Instance._viewType == PvpTeamRankUI.ViewType.TEAM ) {
			PvpTeamRankUI.Instance._viewType = PvpTeamRankUI.ViewType.RANK;
		} else {
			PvpTeamRankUI.Instance._viewType = PvpTeamRankUI.ViewType.TEAM;
		}
		PvpTeamRankUI.Instance.Show();
    }
	
	public void OnclickTicketInfo()
	{
		// The message uses the ticket purchase cost from the global table's Note as its format
		// argument.
		MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("PvpArenaJoinCountInfo"), Table<GlobalTableData>.GetProperty("TeamMatchBuyTicketCost").Note) );
	}
    #endregion
	
	public void Show()
	{
		if( _isFirstShow == true )
		{
			Localization();
			_isFirstShow = false;
		}
		gameObject.SetActive(true);
		UpdateInfo();
		PvpTeamManager.Instance.Send_C2S_PvpInfo();
	}// Show()
	
	public void Hide()
	{
		// Deactivating the object also stops its running countdown coroutines.
		gameObject.SetActive(false);
	}// Hide()
}
