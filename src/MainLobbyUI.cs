/*
 * Runs the main lobby screen as a singleton MonoBehaviour: it shows and hides the lobby, places
 * the selected party's heroes on three lobby slots, sends button clicks on to other screens, and
 * updates badge markers from a server bitmask. Awake registers handlers for the new-sign and PvP
 * reward packets. Show runs each time the lobby opens: it refreshes state, requests the new-sign
 * bitmask and, when isOpenAnimationSet is true, starts PlayOpenAnimation, which opens a chain of
 * popups by polling flags on other singletons. Several flows send a request and then poll
 * IsUpdate-style flags in coroutines before opening the next screen. Show and Hide both call
 * StopAllCoroutines, so any pending wait is dropped when the lobby reopens or closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MainLobbyUI : MonoBehaviour
{
	#region Signs
	/// <summary>
	/// Sets the length of _newSigns, so this many low bits of the received newSign mask are read;
	/// the constants below are bit positions within that mask.
	/// </summary>
	const int SIGN_ALL_TYPE = 7;
	/// <summary>
	/// The receive loop skips this bit and SIGN_MAIL_EXIST; mail state goes through
	/// MailUI.Send_C2S_Mail_New instead.
	/// </summary>
	const int SIGN_MAIL = 0;
	const int SIGN_ACHIEVEMENT = 1;
	const int SIGN_MAIL_EXIST = 2;
	const int SIGN_FRIEND_REQUEST = 3;
	const int SIGN_FRIEND_REQUEST_EXIST = 4;
	const int SIGN_FRIEND = 5;
	const int SIGN_GUILD_SUPPORT = 6;
	#endregion

	#region UPDATE_SIGN
	/// <summary>
	/// Tags passed to WaitUntilRecvData; the tag picks which flags it polls and what it opens
	/// afterward.
	/// </summary>
	const int UPDATE_SIGN = 100;
	const int UPDATE_INVEN = 200;
	#endregion

	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened lobby.
	/// </summary>
	public static MainLobbyUI Instance;

	public GameObject _uiObj;

	/// <summary>
	/// Cleared by Send_C2S_Lobby_NewSign and set by WaitUntilRecvData once the polled inventories
	/// report updated, which ends its loop.
	/// </summary>
	bool _isUpdate = false;

	public UISprite sprite_hero_icon;
	public UISprite _sprite_get_month_item;

	public GameObject _townLobbyUI;
	public GameObject _effAccountLevelup;

	public UISprite[] _spriteNewFriends = null;
	public UISprite[] _spriteNewAchievements = null;
	public UISprite _spriteNewPictureBook = null;
	public UISprite _spriteNewHero = null;
	public UISprite _spriteNewGuildSupport = null;

	/// <summary>
	/// Replaced by an empty reply object on each send and by the server reply on receive;
	/// GetNewSign returns it.
	/// </summary>
	private S2C_Lobby_NewSign _prLobbyNewSign = null;

	/// <summary>
	/// The update_time of the last new-sign reply; while it is 0 the request falls back to
	/// AchieveStorage's UpdateTime.
	/// </summary>
	private long _signUpdateTime = 0;

	/// <summary>
	/// Mirrors the achievement bit of the last new-sign reply and decides whether the achievement
	/// notice is shown.
	/// </summary>
	private bool _isAchieveReward = false;

	public bool IsAchieveReward
	{
		get { return _isAchieveReward; }                
	}

	public bool _isStartTutorial = false;

	GameObject _protectiveShildEffectObj;

	public GameObject _heroEventObj = null;

	/// <summary>
	/// Set as soon as the looted-history coroutine is started and never cleared here, so
	/// PlayOpenAnimation starts it only once per instance.
	/// </summary>
	bool _isShowRecentLogoutLootedHistory = false;

	public int invenCountBefore;

	/// <summary>
	/// Number of hero display slots; it sizes the slot, model and per-slot arrays.
	/// </summary>
	private const int _ch_Position_Max = 3;
	public GameObject _ch_Position_Group;
	/// <summary>
	/// Slot transforms found under CH_Position_Group; SceneChangeFromLobby sets this to null and
	/// SetLobbyHeroObj rebuilds it.
	/// </summary>
	private Transform[] _ch_Position = new Transform[_ch_Position_Max];
	/// <summary>
	/// Spawned lobby hero models keyed by hero data code, or by costume prefab name when a costume
	/// is equipped, so a hero shown again is reparented instead of instantiated.
	/// </summary>
	public Dictionary<string, GameObject> _mainLobby_Obj_Dic;
    /// <summary>
    /// The model placed in each slot by the last SetLobbyHeroObj call, indexed like _ch_Position.
    /// </summary>
    public GameObject[] _mainLobby_Obj = new GameObject[_ch_Position_Max];

	/// <summary>
	/// Tag used to find the lobby light object the first time it is needed.
	/// </summary>
	private const string LOBBY_LIGHT = "Lobby_Light";
	GameObject _lobbyLight;

	public UIToggle _buttonGoogle_Play;

	/// <summary>
	/// The first enabled camera whose name contains "UI Camera1", found in Awake; it stays null if
	/// none matches.
	/// </summary>
	public Camera _uiCameara1{ get; set; }

	/// <summary>
	/// Taken from Camera.main on the first Show that finds one; Show enables it and Hide disables
	/// it.
	/// </summary>
	private Camera _lobbyMainCamera;
	public Camera LobbyMainCamera
	{
		get { return _lobbyMainCamera; }
	}

	public Animation              OpenAnimation;
	/// <summary>
	/// When true at Show, PlayOpenAnimation runs; Start and PlayOpenAnimation clear it, and
	/// PlayOpenAnimation checks it again after one frame to decide whether to wait on event popups.
	/// </summary>
	public bool                   isOpenAnimationSet;
	public GameObject EventNewImageObj;
	public GameObject EventListButtonObj;

	public GameObject _castleButton_Lock;
	public GameObject _pvpButton_Lock;

	public GameObject AdvQuestEventObj;

	public GameObject _obj_castle_lock_notice;
	public GameObject _obj_pvp_lock_notice;
	public UILabel    _label_castle_lock_notice;
	public UILabel    _label_pvp_lock_notice;
	public GameObject _obj_my_castle_attack;
	/// <summary>
	/// When set, the next Show clears it and goes straight on to the adventure lobby.
	/// </summary>
	public bool _saveFromAdvReady = false;
	/// <summary>
	/// True while PlayOpenAnimation runs; the management coroutines wait for it to drop before
	/// opening their screens.
	/// </summary>
	public bool isPlayingOpenAnim = false;
	/// <summary>
	/// The UI root is turned on but this component's own object is turned off, so the lobby stays
	/// hidden until Show activates it; Start and OnEnable only run from that activation.
	/// </summary>
	void Awake()
	{
		Instance = this;

		_uiObj.SetActive(true);

		gameObject.SetActive(false);
		if(_obj_pvp_lock_notice != null)
		{
			_obj_pvp_lock_notice.gameObject.SetActive(false);
		}
		if(_obj_castle_lock_notice != null)
		{
			_obj_castle_lock_notice.gameObject.SetActive(false);
		}

		// Camera.allCameras lists only enabled cameras, so a UI camera that is disabled at this
		// point is not found.
		Camera[] camList = Camera.allCameras;
		if (camList != null) {
			for (int i=0; i<camList.Length; i++)
			{
				if (camList[i].name.Contains("UI Camera1")) {
					_uiCameara1 = camList[i];
					break;
				}
			}
		}

		// Both handlers check for a null packet and still clear their waiting flags in that case.
		PacketManager.Instance.AddPacket (PacketType.Lobby_NewSign, Recv_S2C_Lobby_NewSign);
		PacketManager.Instance.AddPacket (PacketType.PvP_Reward, Recv_Reward);
	}

	/// <summary>
	/// Runs on the first activation, which comes after Awake has hidden the object; it shows the
	/// top bar, loads the tutorial table and resets both flags.
	/// </summary>
	void Start ()
	{
		if(TopInfoUI.Instance)
		{
			TopInfoUI.Instance.Show ();
		}

		if (TutorialUI.Instance)
		{
			TutorialUI.Instance.SetTutorialTable ();
		}

        _saveFromAdvReady = false;
        isOpenAnimationSet = false;

        if (StoveGameListener.Instance != null)
            Partytrack.sendEvent(59461);
    }

    /// <summary>
    /// Fills the button labels from the message table; Show calls it only on the first show. The
    /// two lock notices put the level limit Note from the global table into the message's format
    /// slot, and the Txt_btn labels are used without null checks, so each must be assigned.
    /// </summary>
    private void Localization()
    {
        if(static_label_event_package != null)
        {
            static_label_event_package.text = InGameMessageTable.GetPropertyFromLanguage("static_label_event_package");
        }

        if(static_label_btn_go != null)
        {
            static_label_btn_go.text = InGameMessageTable.GetPropertyFromLanguage("static_label_btn_go");
        }

        if (_label_castle_lock_notice != null)
        {
            _label_castle_lock_notice.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("MainLobbyUI_Lock_Notice"), Table<GlobalTableData>.GetProperty("CastleLimitLevel").Note);
        }

        if (_label_pvp_lock_notice)
        {
            _label_pvp_lock_notice.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("MainLobbyUI_Lock_Notice"), Table<GlobalTableData>.GetProperty("PvpModeLimitLevel").Note);
        }

        Txt_btn_Adventure.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_AdvStart");
        Txt_btn_Battle.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_TeamBattle");
        Txt_btn_Castle.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_Town");
        Txt_btn_Shop.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_Shop");
        Txt_btn_Guild.text = InGameMessageTable.GetPropertyFromLanguage("Guild");
        Txt_btn_PictureBook.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_PictureBook");
        Txt_btn_Hero.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_Hero");
        Txt_btn_Notice.text = InGameMessageTable.GetPropertyFromLanguage("Txt_MainLobby_Notice_Btn");
        Txt_btn_Attend.text = InGameMessageTable.GetPropertyFromLanguage("Txt_MainLobby_Attend_Btn");
        Txt_btn_Event.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Event_Menu");
        Txt_btn_Friend.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_Friend");
        Txt_btn_Achievement.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_Achievement");

        Txt_btn_Castle_Join.text = InGameMessageTable.GetPropertyFromLanguage("Txt_MainLobby_CastleJoin");
        Txt_btn_ItemCreate.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Make");
        Txt_btn_Costellation.text = InGameMessageTable.GetPropertyFromLanguage("Constell_TopInfo_Title");
        Txt_btn_Attend_Event.text = InGameMessageTable.GetPropertyFromLanguage("Attend_Event");
    }

    /// <summary>
    /// Shows the event list button only while at least one event is active.
    /// </summary>
    public void SetVisibleEventListButton()
    {
        EventListButtonObj.SetActive(UserInfo.Instance.IsActiveEventCount() > 0);
    }

    /// <summary>
    /// Chains the popups that follow the open animation, each step polling until the one before it
    /// closes. In order it handles the event popup and daily reward waits, the one-time looted
    /// history start, the open animation itself, the looted history and daily reward popups, and
    /// the PvP reward request and popup. It then shows either the hero-mix prompt or the tutorial,
    /// and requests the lobby event popup. Hide's StopAllCoroutines ends it at whatever step it has
    /// reached, leaving isFirstShow and isPlayingOpenAnim as they were.
    /// </summary>
    private IEnumerator PlayOpenAnimation()
	{
		isPlayingOpenAnim = true;
        yield return new WaitForEndOfFrame();
        UserInfo.Instance.Attend_Event_Check();

        // 출석체크 이벤트
        if (isOpenAnimationSet == false)
        {
            // _isOpenAnimDonHide is held false while the event popup or its packet and the daily
            // reward play, and set true again once they are done.
            ConnectUI.Instance._isOpenAnimDonHide = false;
            while (BigSizeEventPopupUI.Instance._uiObj.activeInHierarchy || BigSizeEventPopupUI.Instance._isWaitPacket)
            {
                yield return new WaitForSeconds(0.01f);
            }

            while(DailyRewardUI.Instance._isPlay)
            {
                yield return new WaitForSeconds(0.01f);
            }
            ConnectUI.Instance._isOpenAnimDonHide = true;
        }
        isOpenAnimationSet = false;
        if (_isShowRecentLogoutLootedHistory == false)
		{
			StopCoroutine (ShowRecentLogoutLootedHistory ());
			StartCoroutine (ShowRecentLogoutLootedHistory ());
			_isShowRecentLogoutLootedHistory = true;
		}


		// The shop is closed so it does not cover the lobby while the popups run.
		if (ShopUI.Instance != null && ShopUI.Instance.gameObject.activeSelf)
		{
			ShopUI.Instance.gameObject.SetActive(false);
		}

		while (OpenAnimation != null && OpenAnimation.isPlaying)
		{
			yield return new WaitForSeconds (0.01f);
		}

		// Lowered once the open animation has stopped, before the remaining popups are shown.
		ConnectUI.Instance._isOpenAnimDonHide = false;

		while (LootedHistoryUI.Instance != null && LootedHistoryUI.Instance.gameObject.activeInHierarchy)
		{
			yield return new WaitForSeconds (0.1f);
		}

		if (DailyRewardUI.Instance != null)
		{
			DailyRewardUI.Instance.Show ();
		}

		while (DailyRewardUI.Instance != null && DailyRewardUI.Instance.gameObject.activeInHierarchy)
		{
			yield return new WaitForSeconds (0.1f);
		}

		// Send_PvpArena_Reward raises isPvpReward and Recv_Reward clears it, so this loop waits
		// for the reply; if no reply arrives it keeps polling every 0.1 s.
		isPvpReward = false;
		Send_PvpArena_Reward();
		while(isPvpReward)
		{
			yield return new WaitForSeconds(0.1f);
		}

		while(PvpTeamRewardPopup.Instance != null && PvpTeamRewardPopup.Instance.gameObject.activeSelf)
		{
			yield return new WaitForSeconds(0.1f);
		}

		// HeroMixSelect returns true when it has pushed the hero-mix confirmation, and in that
		// case the tutorial is not started here.
		if (!HeroMixSelect())
		{
			StopCoroutine("PlayTutorial");
			StartCoroutine("PlayTutorial");
		}

        if (BigSizeEventPopupUI.Instance != null)
            BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kMainLobby);

        // isFirstShow is still true here only on the first full run, so this home call happens
        // once.
        if (StoveGameListener.Instance != null && isFirstShow)
        {
            GLink.sharedInstance().executeHome();
        }

        isFirstShow = false;
        isPlayingOpenAnim = false;


        yield break;
    }

	/// <summary>
	/// Raises isPvpReward before sending, so the caller's wait loop begins in the waiting state.
	/// </summary>
	private void Send_PvpArena_Reward()
	{
		isPvpReward = true;

		CPacket packet = new CPacket();
		
		C2S_Pvp_Reward pr = new C2S_Pvp_Reward();
		packet.AddBsonPacket(pr, PacketType.PvP_Reward);
		
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	public bool isPvpReward = false;
	/// <summary>
	/// Clears isPvpReward first, so the wait in PlayOpenAnimation ends even for a null packet or a
	/// nonzero result. The popup opens only with result 0 and at least one entry that counts: a PvP
	/// or arena joinCount above 0, or a guild rank above 0. For example, a PvP entry with joinCount
	/// 0 together with a guild entry of rank 2 still opens it.
	/// </summary>
	void Recv_Reward(CPacket packet)
	{
		isPvpReward = false;
		
		if(packet != null)
		{
			S2C_Pvp_Reward pr = packet.GetBsonPacket<S2C_Pvp_Reward>();
			
			if(pr.result == 0)
			{
				if(pr.pvpReward != null || pr.arenaReward != null || pr.guildReward != null)
				{
					if((pr.pvpReward != null && pr.pvpReward.joinCount > 0) || (pr.arenaReward != null && pr.arenaReward.joinCount > 0) || (pr.guildReward != null && pr.guildReward.rank > 0))
					{
						PvpTeamRewardPopup.Instance.Show (pr);
					}
				}
			}
		}
	}

	/// <summary>
	/// True until the first PlayOpenAnimation finishes; it limits Localization to the first show
	/// and holds back the tutorial restarts and the achievement notice until then.
	/// </summary>
	bool isFirstShow = true;
	/// <summary>
	/// Only its Length is used, as the number of bits the receive loop reads.
	/// </summary>
	bool[] _newSigns = new bool[SIGN_ALL_TYPE];

	/// <summary>
	/// Runs whenever Show activates the object. A PlayTutorial started here runs up to its first
	/// yield at once; if it is still waiting when Show reaches StopAllCoroutines, that wait is
	/// dropped.
	/// </summary>
	void OnEnable()
	{
		if (AccountUI.Instance != null)
		{
			AccountUI.Instance.SetAcountData ();
		}
		OnReleaseProtectedShield ();
		if (!isFirstShow)
		{
			StopCoroutine ("PlayTutorial");
			StartCoroutine ("PlayTutorial");
		}

		if (AdvQuestUI.Instance != null)
		{
			AdvQuestUI.Instance.Hide();
		}
	}

	/// <summary>
	/// A lock notice shown by CoWaitSetRemoveLockIcon would stay on without this, because its
	/// coroutine stops with the object before it can hide the notice.
	/// </summary>
	void OnDisable()
	{
		if(_obj_pvp_lock_notice != null)
		{
			_obj_pvp_lock_notice.gameObject.SetActive(false);
		}
		if(_obj_castle_lock_notice != null)
		{
			_obj_castle_lock_notice.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Waits while any packet still awaits a reply or a message box, event popup or daily reward is
	/// visible. It then shows the looted history only for accounts at level 3 or above.
	/// </summary>
	private IEnumerator ShowRecentLogoutLootedHistory()
	{
		while (PacketManager.Instance._recvWaitPacketSeq.Count > 0||
			MessageBoxUI.Instance.gameObject.activeInHierarchy ||
			BigSizeEventPopupUI.Instance._uiObj.activeInHierarchy ||
			DailyRewardUI.Instance.gameObject.activeInHierarchy)
		{
			yield return new WaitForSeconds (0.01f);
		}

		if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && UserInfo.Instance.UserInfoData.accountInfo != null)
		{
			if (UserInfo.Instance.UserInfoData.accountInfo.level >= 3)
				LootedHistoryUI.Instance.Show ();
		}
	}

	/// <summary>
	/// Opens the lobby. It sets up the slot heroes, camera, lock overlays, light and markers,
	/// starts the open animation when flagged, and sends the new-sign and picture book requests
	/// unless SomeoneUI reports enabled.
	/// </summary>
	public void Show()
	{
        if (isFirstShow)
            Localization();

        // Restores normal game speed in case a previous screen changed it.
        Time.timeScale = 1f;

		this.gameObject.SetActive(true);

		// When the PvP mode screen was last on a castle mission or castle battle view, the lobby
		// only waits for loading to end and reopens that view, skipping the rest of the setup.
		if(PvpModeUI.Instance.IsPvpModeUI)
		{
			if(PvpModeUI.Instance.CurUIType == PvpModeUI.PVPMODE_UITYPE.CastleMission)
			{
				StopCoroutine ("WaitLoading");
				StartCoroutine ("WaitLoading");
				return;
			}
			if(PvpModeUI.Instance.CurUIType == PvpModeUI.PVPMODE_UITYPE.CastleBattle)
			{
				StopCoroutine ("WaitLoading");
				StartCoroutine ("WaitLoading");
				return;
			}
		}

		SetLobbyHeroObj ();

		// The camera is looked up once and kept; on later shows it is only re-enabled.
		if(_lobbyMainCamera == null)
		{
			if(Camera.main != null)
			{
				_lobbyMainCamera = Camera.main;
				if(!_lobbyMainCamera.enabled)
				{
					_lobbyMainCamera.enabled = true;
				}
			}
		}
		else
		{
			if(!_lobbyMainCamera.enabled)
			{
				_lobbyMainCamera.enabled = true;
			}
		}

		if (UserInfo.Instance != null)
		{
			UserInfo.Instance.Send_C2S_Event_List ();
			UserInfo.Instance.Send_C2S_Contents_Switch ();
		}
        
		// This stops every running coroutine, including lock notices, the castle attack timer and
		// pending waits. Anything started before this line in Show has to be started again after
		// it, as the castle attack timer is here; the guild button's stopped wait is let go.
		StopAllCoroutines ();

		// Started after StopAllCoroutines, so the castle attack countdown restarts from the
		// current blockTime.
		CheckMyCastleAttack ();
		isGuildMenuClick = false;

		SetEventSprite ();

        // The lock overlays stay on below the required level; for example, with a limit of 10,
        // level 9 shows the lock and level 10 hides it.
        if (UserInfo.Instance.UserInfoData.accountInfo.level >= AccountLevelTable.GetCatleOpenNeedLevel())
        {
            _castleButton_Lock.SetActive(false);
        }
        else
        {
            _castleButton_Lock.SetActive (true);
        }

        if (UserInfo.Instance.UserInfoData.accountInfo.level >= Table<GlobalTableData>.GetProperty("PvpModeLimitLevel").Note)
        {
            _pvpButton_Lock.SetActive(false);
        }
        else
        {
            _pvpButton_Lock.SetActive(true);
        }

        EventNewImageObj.SetActive(UserInfo.Instance.IsActiveEventCount() > 0);

        // _isOpenAnimDonHide is raised before the animation coroutine starts; with no animation,
        // isPlayingOpenAnim is cleared at once so the management screens do not wait.
        if (isOpenAnimationSet)
        {
            ConnectUI.Instance._isOpenAnimDonHide = true;
			StartCoroutine (PlayOpenAnimation ());
		}
		else
		{
			isPlayingOpenAnim = false;
		}

        // The light is found by tag once and cached; if no tagged object exists, the search
        // repeats on the next Show.
        if (_lobbyLight == null)
        {
            GameObject obj = GameObject.FindGameObjectWithTag(LOBBY_LIGHT);
            _lobbyLight = obj;

            if (obj != null)
            {
                obj.SetActive(true);
            }
        }
        else
        {
            _lobbyLight.SetActive(true);
        }

        if(_sprite_get_month_item != null)
        {
            if(UserInfo.Instance.UserInfoData.isBuyMonthPackage)
            {
                _sprite_get_month_item.gameObject.SetActive(true);
            }
            else
            {
                _sprite_get_month_item.gameObject.SetActive(false);
            }
        }

		SetMainHeroIcon ();
		// The flag is cleared before the call, because OnAdventureLobbyClick hides the lobby
		// again.
		if (_saveFromAdvReady) {
			_saveFromAdvReady = false;
			OnAdventureLobbyClick ();
		}
		// The picture book and new-sign requests are skipped while SomeoneUI exists and reports
		// enabled.
		if (SomeoneUI.Instance == null || SomeoneUI.Instance.IsEnable == false)
		{
			PictureBookUI.Instance.Send_C2S_Book_Hero_Info();
			Send_C2S_Lobby_NewSign();
		}
	}

	/// <summary>
	/// Shows the achievement notice when a reward is pending and the tutorial is cleared or absent;
	/// it finishes in one step.
	/// </summary>
	private IEnumerator CheckAccountLevelup()
	{
		if (_isAchieveReward && AchievementUI.Instance != null)
		{
			if (TutorialUI.Instance == null || TutorialUI.Instance.IsClearTutorial())
			{
				AchievementUI.Instance.ShowNotify ();
			}
		}

		yield break;
	}

	/// <summary>
	/// Polls each end of frame until loading ends, then opens the PvP mode screen, which hides the
	/// lobby, and enters the sub view that matches CurUIType; if the type has changed meanwhile,
	/// neither branch runs.
	/// </summary>
	private IEnumerator WaitLoading()
	{
		while(LoadingUI.Instance.IsLoading)
		{
			yield return new WaitForEndOfFrame();
		}

		if(PvpModeUI.Instance.CurUIType == PvpModeUI.PVPMODE_UITYPE.CastleMission)
		{
			OnBattleButtonClick ();
			PvpModeUI.Instance.OnClickMissionButton ();
		}
		else if(PvpModeUI.Instance.CurUIType == PvpModeUI.PVPMODE_UITYPE.CastleBattle)
		{
			OnBattleButtonClick ();
			PvpModeUI.Instance.OnClickCastleBattle ();
		}

		yield break;
	}

	/// <summary>
	/// Coroutines are stopped before the object is deactivated, which drops every pending wait,
	/// countdown and popup chain of this lobby.
	/// </summary>
	public void Hide()
	{
		if(_lobbyMainCamera != null && _lobbyMainCamera.enabled == true)
		{
			_lobbyMainCamera.enabled = false;
		}

		StopAllCoroutines();

		this.gameObject.SetActive(false);

        if (_lobbyLight != null)
        {
            _lobbyLight.SetActive(false);
        }
	}

	/// <summary>
	/// Starts the attack countdown when blockTime is above zero and hides the attack marker
	/// otherwise; the countdown only writes the marker's label text.
	/// </summary>
	public void CheckMyCastleAttack()
	{
		if(TownInfo.Instance != null && TownInfo.Instance.TownInfoData != null)
		{
			if(TownInfo.Instance.TownCheckUnderAttack.blockTime > 0)
			{
				if(_obj_my_castle_attack != null)
				{
					StopCoroutine (ExpireTime(TownInfo.Instance.TownCheckUnderAttack.blockTime));
					StartCoroutine (ExpireTime(TownInfo.Instance.TownCheckUnderAttack.blockTime));
				}
			}
			else
			{
				if(_obj_my_castle_attack != null)
				{
					_obj_my_castle_attack.gameObject.SetActive(false);
				}
			}
		}
	}

	public void OnTownBattleLobbyClick()
	{
		AccountUI.Instance.SendCheckTownBattleJoin ();
	}

	/// <summary>
	/// Shows the town lobby object and, after the first show, restarts the tutorial coroutine.
	/// </summary>
	public void TownLobbyUIObjectShow()
	{
		_townLobbyUI.SetActive(true);
		if (!isFirstShow)
		{
			StopCoroutine ("PlayTutorial");
			StartCoroutine ("PlayTutorial");
		}


	}
    #region 튜토리얼

    /// <summary>
    /// Acts only when no hero-mix selection is pending or the prompt is prevented. If a tutorial
    /// step is due and not already playing, it waits for the town lock animation to end and plays
    /// the tutorial from the main lobby; otherwise it only waits and then ends.
    /// </summary>
    IEnumerator PlayTutorial()
    {
        if (HeroInven.Instance == null ||
            HeroInven.Instance.HeroInvenData == null ||
            HeroInven.Instance.HeroInvenData.mix_status_cnt != (int)HeroMixStatus.kSelect ||
            _preventHeroMixSelect)
        {
            if (TutorialUI.Instance != null && TutorialUI.Instance.IsTutorial() && !TutorialUI.Instance.IsPlaying)
            {
                while (MessageBoxUI.Instance._isLockAniPlayTown)
                {
                    yield return new WaitForSeconds(0.1f);
                }

                TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kMainLobbyUI, gameObject);
            }
            else
            {
                while (MessageBoxUI.Instance._isLockAniPlayTown)
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
    }

    #endregion

    #region Button Events
    /// <summary>
    /// Requests the hero inventory and opens the hero screen once both hero and item inventories
    /// report updated. _isUpdate is cleared only by Send_C2S_Lobby_NewSign, so if it is still true
    /// from an earlier run the wait loop is skipped.
    /// </summary>
    public void OnItemInvenButtonClick()
	{
		if(HeroInven.Instance != null && ItemInven.Instance != null)
		{
			HeroInven.Instance.Send_C2S_Hero_Inven();

			StopCoroutine("WaitUntilRecvData");
			StartCoroutine("WaitUntilRecvData", UPDATE_INVEN);
		}
	}

	/// <summary>
	/// The event count is sent only when quest auto-repeat is off; the quest lobby is then shown
	/// and this lobby hidden.
	/// </summary>
	public void OnAdventureLobbyClick()
	{
		if (BigSizeEventPopupUI.Instance != null)
		{
			if (QuestManager.Instance.IsAutoRepeat == false)
			{
				BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kAdvClick);
			}
		}
		QuestLobbyUI.Instance.Show ();
		TopInfoUI.Instance.ChangeState (TopInfoUI.TopInfoUIState.kQuestLobby);
		Hide();
	}

	public void OnGotoAdventureLobbyWithNextAreaPlay()
	{
		QuestLobbyUI.Instance.NextAdvPlayShow ();
		TopInfoUI.Instance.ChangeState (TopInfoUI.TopInfoUIState.kQuestLobby);
		Hide();
	}

	public void OnBattleButtonClick()
	{
		PvpModeUI.Instance.Show();

		Hide();
	}

	public void OnStartGameOption()
	{
		GameOptionsUI.Instance.Show ();
	}

	/// <summary>
	/// The lobby is hidden before the top bar switches to the friend state and the friend screen
	/// opens.
	/// </summary>
	public void OnFriendButtonClick()
	{
		Hide ();
		TopInfoUI.Instance.ChangeState (TopInfoUI.TopInfoUIState.kFriendUI);
		FriendUI.Instance.Show ();
	}

	public void OnAchievementButtonClick()
	{
	    if (AchieveStorage.Instance != null)
			AchieveStorage.Instance.Send_C2S_Achieve_List (AchieveStorage.UpdateType.kButton);

	    if (AccountUI.Instance != null)
	    {
	        AccountUI.Instance.SetAdvBeforeLevel();
	    }
	}

	public void OnClickItemManagement()
	{
		PictureBookUI.Instance.Show ();
		Hide ();
	}

	/// <summary>
	/// Write-only tab choice for the next OnClickHeroManagement: 0 opens hero info, 1 the
	/// inventory, any other value the default view; it returns to -1 after the screen opens.
	/// </summary>
	public int ManageTgl
	{
		set { _managementTgl = value; }
	}
	private int _managementTgl = -1;
	public void OnClickHeroManagement()
	{
		StopCoroutine("WaitHeroManagementData");
		StartCoroutine("WaitHeroManagementData", _managementTgl);
	}

	/// <summary>
	/// Requests hero, equipment and item inventories one after another, sending each only after the
	/// previous one reports IsUpdate. It then waits for the open animation to end, registers
	/// OnAfterHeroManagement as the exit callback, opens the chosen tab and hides the lobby. tgl
	/// holds the tab value from the click, and if any inventory singleton is missing nothing
	/// happens and _managementTgl keeps its value.
	/// </summary>
	private IEnumerator WaitHeroManagementData(int tgl)
	{
		if (HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
		{
			HeroInven.Instance.Send_C2S_Hero_Inven();
			while (HeroInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}
			EquipInven.Instance.Send_C2S_Equip_Inven();
			while (EquipInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}
			ItemInven.Instance.Send_C2S_Item_Inven();
			while (ItemInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}

			while (isPlayingOpenAnim)
			{
				yield return new WaitForSeconds(0.1f);
			}

			if(ConnectUI.Instance._isOpenAnimDonHide)
			{
				ConnectUI.Instance._isOpenAnimDonHide = false;
			}
			
			if (ManagementUI.Instance)
			{
				ManagementUI.AfterExitManagementDel = OnAfterHeroManagement;

			    if (tgl == 0)
                {
                    ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroManageUI);
                    HeroManageUI.Instance._tglHeroInfo.value = true;
                    HeroManageUI.Instance.OnClickToggle(HeroManageUI.Instance._tglHeroInfo);
                }
                else if (tgl == 1)
                {
                    ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroManageUI);
                    HeroManageUI.Instance._tglInventory.value = true;
                    HeroManageUI.Instance.OnClickToggle(HeroManageUI.Instance._tglInventory);
                }
                else
                {
                    ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroManageUI);
                }

                _managementTgl = -1;

                Hide();
			}
		}

		yield break;
	}

	/// <summary>
	/// Stops at once when the hero content check fails.
	/// </summary>
	public void OnClickTeamManagement()
	{
		if (UserInfo.Instance.ContentsCheckMessage(ContentsType.kHero) == false)
		{
			return;
		}

		StopCoroutine("WaitTeamManagementData");
		StartCoroutine("WaitTeamManagementData");
	}

	/// <summary>
	/// Uses the same three-step inventory wait as WaitHeroManagementData, then opens formation
	/// management with the first formation toggle selected.
	/// </summary>
	private IEnumerator WaitTeamManagementData()
	{
		if (HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
		{
			HeroInven.Instance.Send_C2S_Hero_Inven();
			while (HeroInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}
			EquipInven.Instance.Send_C2S_Equip_Inven();
			while (EquipInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}
			ItemInven.Instance.Send_C2S_Item_Inven();
			while (ItemInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}

			while (isPlayingOpenAnim)
			{
				yield return new WaitForSeconds(0.1f);
			}

			if(ConnectUI.Instance._isOpenAnimDonHide)
			{
				ConnectUI.Instance._isOpenAnimDonHide = false;
			}

			if (ManagementUI.Instance)
			{
				ManagementUI.AfterExitManagementDel = OnAfterHeroManagement;
				ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kFormationManageUI);
				FormationManageUI.Instance._tglFormationBtns[0].value = true;
				Hide();
			}
		}
		
		yield break;
	}

	/// <summary>
	/// Exit callback for the management screens. Arena is checked before team PvP, and each flag is
	/// cleared before returning so its return runs once; with neither flag set, the top bar goes
	/// back to the main lobby state.
	/// </summary>
	public void OnAfterHeroManagement()
	{
		if (PvpArenaUI.Instance != null && PvpArenaUI.Instance._returnFromTeamManage == true)
		{
			PvpArenaUI.Instance._returnFromTeamManage = false;
			PvpArenaUI.Instance.ReturnFromTeamManage ();
			return;
		}

		if (PvpTeamUI.Instance != null && PvpTeamUI.Instance._returnFromTeamManage == true)
		{
			PvpTeamUI.Instance._returnFromTeamManage = false;
			PvpTeamUI.Instance.ReturnFromTeamManage ();
			return;
		}

		TopInfoUI.Instance.ChangeState (TopInfoUI.TopInfoUIState.kMainLobbyUI);
	}

	/// <summary>
	/// Sends the shop event count when the popup singleton exists, requests shop info and hides the
	/// lobby.
	/// </summary>
	public void OnClickShopButton()
	{
		if (BigSizeEventPopupUI.Instance != null)
		{
			BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kShopClick);
		}

		ShopUI.Instance.Send_Shop_Info ();

	    Hide();
	}
	/// <summary>
	/// Reads the account level row and stops if it is missing. A positive CastleOpen means the
	/// castle is still closed, so a message with the required level is shown instead. Otherwise the
	/// town, battle and guardian requests for the player's own user id are sent before the castle
	/// lobby scene starts loading.
	/// </summary>
	public void OnClickCastleButton()
	{
		AccountLevelTableData accountTable = AccountLevelTable.GetAccountLevelData (UserInfo.Instance.UserInfoData.accountInfo.level);
		if (accountTable == null)
		{
			return;
		}

		if (accountTable.CastleOpen > 0)
		{
			MessageBoxUI.Instance.PushMessageBox (string.Format(InGameMessageTable.GetPropertyFromLanguage ("txt_castle_open_condition"), AccountLevelTable.GetCatleOpenNeedLevel()));
			return;
		}

		TownInfo.Instance.Send_C2S_TownInfo ();
		TownInfo.Instance.Send_C2S_Town_Battle_Info ();
		TownInfo.Instance.Send_C2S_Guardian_List (ClientSocket.Instance._loginResult.userID);
		LoadingUI.Instance.LoadSecene("castle_lobby", LoadingUI.LoadingUIState.kCastleLobby);

	}
	public void OnPlacementButtonClick()
	{
		TopInfoUI.Instance.Hide();
		TownObjectPlacementUI.Instance.Show();
	}

	#endregion

	/// <summary>
	/// Reports the town lobby object's own active flag, not whether it is visible in the hierarchy.
	/// </summary>
	public bool IsLobbyUIShow()
	{
		if (_townLobbyUI.activeSelf)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// True from sending a new-sign request until its reply, or a null packet, has been handled.
	/// </summary>
	private bool _isWaitNewSign = false;

	/// <summary>
	/// Sends the last server update time, or AchieveStorage's time before any reply, and swaps in
	/// an empty reply object so GetNewSign returns it until the answer arrives. It also clears
	/// _isUpdate and asks the mail screen for new mail.
	/// </summary>
	public void Send_C2S_Lobby_NewSign()
	{
		_isUpdate = false;
		_isWaitNewSign = true;
		CPacket packet = new CPacket ();

		C2S_Lobby_NewSign ls = new C2S_Lobby_NewSign ();
		if (_signUpdateTime > 0)
		{
			ls.update_time = _signUpdateTime;
		}
		else
		{
			ls.update_time = AchieveStorage.Instance.UpdateTime;
		}

		packet.AddBsonPacket (ls, PacketType.Lobby_NewSign);
		ClientSocket.Instance.SendPacketWaitRequest (packet);

		_prLobbyNewSign = new S2C_Lobby_NewSign ();

        MailUI.Instance.Send_C2S_Mail_New(true);

	}

	/// <summary>
	/// Stores the reply and its update time, then turns each bit of newSign on or off in its badge
	/// sprites. For example, newSign 34 sets bits 1 and 5, so the achievement and friend markers go
	/// on and the other handled markers go off. The picture book and hero markers are refreshed
	/// afterward from local checks.
	/// </summary>
	void Recv_S2C_Lobby_NewSign(CPacket packet)
	{
		if (packet != null)
		{
			_prLobbyNewSign = packet.GetBsonPacket<S2C_Lobby_NewSign>();
			
			_signUpdateTime = _prLobbyNewSign.update_time;

			int newSign = _prLobbyNewSign.newSign;

			bool newChange = false;
			// _newSigns has SIGN_ALL_TYPE (7) entries, so bits 0 to 6 are read.
			for (int i = 0; i < _newSigns.Length; i++)
			{
				// The shift binds tighter than the bitwise and, so this reads bit i of newSign.
				newChange = (newSign >> i & 1) == 1;
				
				if (i == SIGN_MAIL)
				{
					continue;
				}
				else if (i == SIGN_ACHIEVEMENT)
				{
					// Requires exactly two achievement sprites. When the bit is set, the first
					// sprite is shown and the list is refetched; otherwise CheckNewSign's id picks
					// the sprite, so id 2 lights index 1, and 0 or an id past the array lights
					// none.
					if (AchieveStorage.Instance != null && _spriteNewAchievements.Length == 2 && _spriteNewAchievements[0] != null && _spriteNewAchievements[1] != null)
					{
						_isAchieveReward = newChange;						
						if(newChange == true)
						{
							_spriteNewAchievements[0].gameObject.SetActive(true);
							_spriteNewAchievements[1].gameObject.SetActive(false);
							AchieveStorage.Instance.Send_C2S_Achieve_List(AchieveStorage.UpdateType.kNewSign);
						}
						else
						{
							int highSignID = AchieveStorage.Instance.CheckNewSign();
							_spriteNewAchievements[0].gameObject.SetActive(false);
							_spriteNewAchievements[1].gameObject.SetActive(false);
							if(0 < highSignID && highSignID -1 < _spriteNewAchievements.Length)
							{
								_spriteNewAchievements[highSignID -1].gameObject.SetActive(true);
							}
						}						
					}
				}
				else if (i == SIGN_MAIL_EXIST)
				{
					continue;
				}
				else if (i == SIGN_FRIEND)
				{
					if (FriendUI.Instance != null && _spriteNewFriends[0] != null)
					{
						FriendUI.Instance.SetNewSign(FriendUI.NewSignType.kFriendNew, newChange, _signUpdateTime);

						if(newChange == true)
						{
							_spriteNewFriends[0].gameObject.SetActive (true);
						}
						else
						{
							if(!FriendUI.Instance.GetNewSign(FriendUI.NewSignType.kFriendRequestNew))
							{
								_spriteNewFriends[0].gameObject.SetActive (false);
							}
						}
					}
				}
				else if (i == SIGN_FRIEND_REQUEST)
				{
					if (FriendUI.Instance != null)
					{
						FriendUI.Instance.SetNewSign(FriendUI.NewSignType.kFriendRequestNew, newChange, _signUpdateTime);

						if(newChange == true)
						{
							_spriteNewFriends[0].gameObject.SetActive (true);
						}
						else
						{
							if(!FriendUI.Instance.GetNewSign(FriendUI.NewSignType.kFriendNew))
							{
								_spriteNewFriends[0].gameObject.SetActive (false);
							}
						}
					}
				}
				else if (i == SIGN_FRIEND_REQUEST_EXIST)
				{
					// The request-exist bit drives the second friend sprite and is passed on to
					// FriendUI.
					if (FriendUI.Instance != null && _spriteNewFriends[1] != null)
					{
						if(newChange == true)
						{
							_spriteNewFriends[1].gameObject.SetActive (true);
						}
						else
						{
							_spriteNewFriends[1].gameObject.SetActive (false);
						}
						
						FriendUI.Instance.SetNewSign(FriendUI.NewSignType.kFriendRequestExist, newChange, _signUpdateTime);
					}
				}
				else if (i == SIGN_GUILD_SUPPORT)
				{
					// The guild support marker follows its bit directly whenever the sprite is
					// assigned.
					if (_spriteNewGuildSupport != null)
					{
						if(newChange == true)
						{
							_spriteNewGuildSupport.gameObject.SetActive (true);
						}
						else
						{
							_spriteNewGuildSupport.gameObject.SetActive (false);
						}
					}
				}
			}

			AccountUI.Instance.SetAcountData ();

			// These markers are switched only when their state differs, based on local checks
			// rather than the bitmask.
			if (PictureBookUI.Instance != null && PictureBookUI.Instance.CheckNewSignPictureBook() == true)
			{
				if (_spriteNewPictureBook.gameObject.activeSelf == false)
				{
					_spriteNewPictureBook.gameObject.SetActive (true);
				}
			}
			else
			{
				if (_spriteNewPictureBook.gameObject.activeSelf == true)
				{
					_spriteNewPictureBook.gameObject.SetActive (false);
				}
			}

			if (HeroInven.Instance != null && HeroInven.Instance.CheckNewSign() == true)
			{
				if (_spriteNewHero.gameObject.activeSelf == false)
				{
					_spriteNewHero.gameObject.SetActive (true);
				}
			}
			else
			{
				if (_spriteNewHero.gameObject.activeSelf == true)
				{
					_spriteNewHero.gameObject.SetActive (false);
				}
			}

			// After the first show, and only when no hero-mix prompt was pushed, the pending
			// achievement notice is shown as in CheckAccountLevelup.
			if (isFirstShow == false)
			{
				if (!HeroMixSelect())
				{
					if(_isAchieveReward && AchievementUI.Instance != null)
					{
						if (TutorialUI.Instance == null || TutorialUI.Instance.IsClearTutorial())
						{
							AchievementUI.Instance.ShowNotify ();
						}
					}

				}
			}
		}

		// Cleared even when the packet is null, so the waiting flag does not stay set.
		_isWaitNewSign = false;
	}

	/// <summary>
	/// Polls every 0.1 s until _isUpdate is true; for UPDATE_INVEN it sets the flag once both hero
	/// and item inventories report updated. It then closes an open achievement screen and shows the
	/// hero screen on town equipment.
	/// </summary>
	private IEnumerator WaitUntilRecvData(int pkType)
	{
		while(_isUpdate == false)
		{
			if(pkType == UPDATE_INVEN)
			{
				if(HeroInven.Instance.IsUpdate && ItemInven.Instance.IsUpdate)
				{
					_isUpdate = true;
				}
			}

			yield return new WaitForSeconds(0.1f);
		}

		switch(pkType)
		{
		case UPDATE_INVEN:
		{
			if(AchievementUI.Instance != null && AchievementUI.Instance.gameObject.activeSelf)
			{
				AchievementUI.Instance.Hide();
			}

			HeroUIManager.Instance.Show(HeroUIConst.ContentType.kTownEquip);
		}
			break;
		}

		yield break;
	}

	#region New Sign

	/// <summary>
	/// Shows the protected-castle marker while protective_time_seconds is above zero and hides it
	/// otherwise; TownInfoData is read without a null check.
	/// </summary>
	public void OnReleaseProtectedShield()
	{
		if(TownInfo.Instance.TownInfoData.protective_time_seconds > 0)
		{
			if(_obj_protective_castle != null)
			{
				_obj_protective_castle.SetActive (true);
			}
		}
		else
		{
			if(_obj_protective_castle != null)
			{
				_obj_protective_castle.SetActive (false);
			}	
		}
	}

	public GameObject _obj_protective_castle;

	/// <summary>
	/// Null before the first send, an empty reply between a send and its answer, and the last
	/// server reply after that.
	/// </summary>
	public S2C_Lobby_NewSign GetNewSign()
	{
		if (_prLobbyNewSign != null)
		{
			return _prLobbyNewSign;
		}

		return null;
	}

	#endregion

	/// <summary>
	/// The adventure quest event object is switched on whenever it is assigned; the hero marker
	/// follows whether the enchant-up event is active.
	/// </summary>
	public void SetEventSprite()
	{
		if (AdvQuestEventObj != null)
		{
			AdvQuestEventObj.SetActive(true);
		}

		if(UserInfo.Instance.IsActiveEvent(EventID.kHeroEnchantUp) == true)
		{
			_heroEventObj.SetActive (true);			
		}
		else
		{
			_heroEventObj.SetActive (false);
		}
	}

	/// <summary>
	/// ConnectUI is shown while EventUI.Show runs and hidden right after it.
	/// </summary>
	public void OnEventButtonClick()
	{
        ConnectUI.Instance.Show();
		
		EventUI.Instance.Show ();
		
		ConnectUI.Instance.Hide ();
	}

	public void OnWebEventButtonClick()
	{
        GLink.sharedInstance().executeHome();
    }

	public void OnEventShopButtonClick()
	{
		if(ShopUI.Instance != null)
		{
			ShopUI.Instance.BuyEventShop ();
		}
	}

	public GameObject _subMenuObj;
	public UIToggle _subMenuToggle;

	/// <summary>
	/// The sub menu follows the toggle's current value.
	/// </summary>
	public void OnSubMenuToggle()
	{
		_subMenuObj.SetActive (_subMenuToggle.value);
	}

	public void OnVipButtonClick()
	{
		VipUI.Instance.Show ();
	}

	public void OnAttendanceClick()
	{
		if (DailyRewardUI.Instance != null)
		{
			DailyRewardUI.Instance.ShowTodayFirst ();
		}
	}

	public void OnEventCollectButtonClick()
	{
		EventCollectUI.Instance.Show ();
	}

	#region Google Play Game
	public void OnGooglePlayLeaderBoardClick()
	{
        SocialManager.Instance.ShowLearderboard();
    }

	public void OnGoogleAchievementClick()
	{
        SocialManager.Instance.ShowAchievement();
    }
	#endregion


    /// <summary>
    /// Replays the unlock effect when the account level equals exactly one of the unlock levels for
    /// the current top bar state: plunder, team match or arena in the lobby, and team match or
    /// arena in PvP mode. Turning the object off and on restarts an effect that is already active.
    /// For example, with a team match level of 15, level 15 replays it and level 16 leaves it as it
    /// is.
    /// </summary>
    public void PlayLockOpenAnimation(bool isLockAniPlay, GameObject _effLockAni)
    {
        if (isLockAniPlay && _effLockAni != null)
        {
            if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kMainLobbyUI)
            {
                if (UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("PlunderAccountLevel").Note ||
                    UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("TeamMatchAccountLevel").Note ||
                    UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("PvpArenaAccountLevel").Note)
                {
                    if (_effLockAni.gameObject.activeSelf == true)
                    {
                        _effLockAni.gameObject.SetActive(false);
                        _effLockAni.gameObject.SetActive(true);
                    }
                    else
                    {
                        _effLockAni.gameObject.SetActive(true);
                    }
                }
            }
            else if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kPvpMode)
            {
                if (UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("TeamMatchAccountLevel").Note ||
                    UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("PvpArenaAccountLevel").Note)
                {
                    if (_effLockAni.gameObject.activeSelf == true)
                    {
                        _effLockAni.gameObject.SetActive(false);
                        _effLockAni.gameObject.SetActive(true);
                    }
                    else
                    {
                        _effLockAni.gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            _effLockAni.gameObject.SetActive(false);
        }
    }

  

	/// <summary>
	/// Blocks repeated guild clicks while the user info reply is pending; Show and the finished
	/// wait both clear it.
	/// </summary>
	bool isGuildMenuClick = false;

	public void OnGuildButtonClick()
	{
		OnClickMenuGuild();
	}

    /// <summary>
    /// Ignores clicks while a request is pending, otherwise refreshes user info and waits for it
    /// before opening the guild screen.
    /// </summary>
    public void OnClickMenuGuild()
    {
        if (isGuildMenuClick == true)
        {
            return;
        }

        isGuildMenuClick = true;
        UserInfo.Instance.SendUserInfo();
        StopCoroutine("waitingUserinfoToGuildMain");
        StartCoroutine("waitingUserinfoToGuildMain");
    }


    /// <summary>
    /// Polls every 0.1 s; if the lobby hides first, the wait stops and isGuildMenuClick stays set
    /// until the next Show.
    /// </summary>
    IEnumerator waitingUserinfoToGuildMain()
    {
        while (!UserInfo.Instance.IsUpdate)
        {
            yield return new WaitForSeconds(0.1f);
        }

        isGuildMenuClick = false;
        ShowGuildMene();
    }

    /// <summary>
    /// Without a guild id, null or empty, the guild main screen opens directly; with one, a guild
    /// info request is sent instead.
    /// </summary>
    public void ShowGuildMene()
    {
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildMainUI);

        if (string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
        {
            GuildMainUI.Instance.Show();
        }
        else
        {
			GuildMainUI.Instance.Send_C2S_Guild_Info ();
        }
    }

	#region 영웅 합성/정령 선택
	/// <summary>
	/// Called by name from the message box pushed in HeroMixSelect; it asks the hero inventory for
	/// continue data and hands it to the callback below.
	/// </summary>
	public void OnClickHeroMixSelect()
	{
		HeroInven.Instance.HeroMixContinueData(OnAfterHeroMixSelectData);
	}

	/// <summary>
	/// Opens hero mix management only when data arrived and ManagementUI exists, then hides the
	/// lobby.
	/// </summary>
	private void OnAfterHeroMixSelectData(object packetData)
	{
		if(packetData != null && ManagementUI.Instance)
		{
			ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroMixUI);
			HeroMixUI.Instance.OnAfterHeroMixContinueData(packetData);
			Hide();
		}
	}

	/// <summary>
	/// When true, HeroMixSelect never prompts and PlayTutorial does not hold back for a pending
	/// selection.
	/// </summary>
	private bool _preventHeroMixSelect = false;
	public bool PreventHeroMixSelect
	{
		set { _preventHeroMixSelect = value; }
	}
	/// <summary>
	/// Returns true only after pushing the confirmation, which requires the kSelect status, no
	/// prevention, and both message texts being non-empty; HeroInvenData is read without a null
	/// check.
	/// </summary>
	private bool HeroMixSelect()
	{
		if(HeroInven.Instance != null && HeroInven.Instance.HeroInvenData.mix_status_cnt == (int)HeroMixStatus.kSelect && !_preventHeroMixSelect)
		{
			string text = InGameMessageTable.GetPropertyFromLanguage("TownLobby_HeroMix_SelectConfirm");
			string btnOk = InGameMessageTable.GetPropertyFromLanguage("TownLobby_HeroMix_SelectBtnOk");
			if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(btnOk))
			{
				MessageBoxUI.Instance.PushMessageBoxForHeroMixSelect(text, gameObject, "OnClickHeroMixSelect", btnOk);
				return true;
			}
		}
		return false;
	}
	#endregion

	public void OnCustumeButtonClick()
	{
		CostumeUI.Instance.Show ();
		Hide ();
	}

    public void OnClickGetMonthPackageItem()
    {

    }

    /// <summary>
    /// Prepares for a scene change: it resets the model cache and slot array, destroys the models
    /// under each slot and drops the group and slot references, so the next SetLobbyHeroObj looks
    /// them up in the new scene. Destroy takes effect at the end of the frame.
    /// </summary>
    public void SceneChangeFromLobby()
    {
        _mainLobby_Obj_Dic = new Dictionary<string, GameObject>();
        _mainLobby_Obj = new GameObject[_ch_Position_Max];
        if (_ch_Position_Group != null)
        {
            _ch_Position_Group = null;
        }

        if (_ch_Position != null)
        {
            for (int i = 0; i < _ch_Position.Length; ++i)
            {
                if (_ch_Position[i] != null)
                {
                    for (int j = 0; j < _ch_Position[i].childCount; ++j)
                    {
                        Destroy(_ch_Position[i].GetChild(j).gameObject);
                    }
                }
            }
            _ch_Position = null;
        }
    }

    /// <summary>
    /// Places the selected party's heroes on the lobby slots. It finds the slot group if needed,
    /// hides the previous models and labels, and then for each party slot shows the name, level and
    /// stars and puts a cached or newly spawned model under that slot.
    /// </summary>
    public void SetLobbyHeroObj()
    {
        if (_ch_Position_Group == null)
        {
            _ch_Position_Group = GameObject.Find("CH_Position_Group");

            // The slot transforms are CH01 to CH03 under the group, and are looked up while the
            // array is cleared or still holds no slot.
            if (_ch_Position == null || _ch_Position[0] == null)
            {
                _ch_Position = new Transform[_ch_Position_Max];
                for (int i = 0; i < _ch_Position_Max; ++i)
                {
                    _ch_Position[i] = _ch_Position_Group.transform.FindChild(string.Format("CH0{0}", i + 1));
                }
            }
        }
        if (_mainLobby_Obj_Dic == null)
        {
            _mainLobby_Obj_Dic = new Dictionary<string, GameObject>();
        }

        if (_mainLobby_Obj == null)
        {
            _mainLobby_Obj = new GameObject[_ch_Position_Max];
        }



        // All previous models are hidden first, so slots left empty by the current party show
        // nothing.
        for (int i = 0; i < _mainLobby_Obj.Length; ++i)
        {
            if (_mainLobby_Obj[i] != null)
            {
                _mainLobby_Obj[i].SetActive(false);
            }
        }

        // Uses the selected party's hero ids, or no heroes when the index is past the party list;
        // for example, selectPartyNumber 2 with two parties gives an empty array.
        int[] slots = (HeroInven.Instance.HeroInvenData.selectPartyNumber < HeroInven.Instance.HeroInvenData.party.Length) ?
            HeroInven.Instance.HeroInvenData.party[HeroInven.Instance.HeroInvenData.selectPartyNumber]
            : new int[0];
        
        // Labels for every slot are hidden before filling, so slots with no hero stay blank.
        for (int i = 0; i < heroUiDatas.Length; i++)
        {
            heroUiDatas[i].name.gameObject.SetActive(false);
            heroUiDatas[i].table_stars.gameObject.SetActive(false);
        }


        
        // Party position i uses heroUiDatas[i] and _ch_Position[i]; an id with no HeroInfo is
        // skipped and its slot stays hidden.
        for (int i = 0; i < slots.Length; ++i)
        {
            HeroInfo hero = HeroInven.Instance.GetHeroInfo(slots[i]);
            if (hero == null)
            {
                continue;
            }
            if (heroUiDatas[i] != null)
            {
                heroUiDatas[i].name.gameObject.SetActive(true);
                heroUiDatas[i].table_stars.gameObject.SetActive(true);
                heroUiDatas[i].name.text = string.Format("LV.{0} {1}", hero.level, hero.tableData.Name);
                // The first Grade stars are shown; for example, Grade 3 with five star sprites
                // shows indices 0 to 2 and hides 3 and 4.
                for (int j = 0; j < heroUiDatas[i].stars.Length; j++)
                {
                    if (j < hero.tableData.Grade)
                    {
                        heroUiDatas[i].stars[j].gameObject.SetActive(true);
                    }
                    else
                    {
                        heroUiDatas[i].stars[j].gameObject.SetActive(false);
                    }
                }
                heroUiDatas[i].table_stars.Reposition();
            }

            string dataCode = hero.tableData.DataCode;
            string path = ResourceManager.CharacterPath() + dataCode;

			// An equipped costume replaces both the prefab path and the cache key.
			CostumeTableData equipCostume = UserInfo.Instance.GetEquipCostume(hero.hero_table_id);
            if (equipCostume != null)
            {
                path = ResourceManager.CharacterPath() + equipCostume.CostumePrefab;
                dataCode = equipCostume.CostumePrefab;
            }

            // Spawns a model when the key is absent or the cached object has been destroyed, which
            // Unity reports as null.
            if (_mainLobby_Obj_Dic.ContainsKey(dataCode) == false ||
                _mainLobby_Obj_Dic[dataCode] == null)
            {
                GameObject prefabHero = ResourceManager.Instance.RetrieveObject<GameObject>(path);
                if (prefabHero != null)
                {
                    prefabHero = (GameObject)Instantiate(prefabHero);
                    prefabHero.transform.parent = _ch_Position[i];
                    prefabHero.transform.localPosition = Vector3.zero;
                    prefabHero.transform.localScale = Vector3.one;
                    prefabHero.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    prefabHero.name = prefabHero.name.Replace("(Clone)", string.Empty);

                    UICharacter charObj = prefabHero.AddComponent<UICharacter>();
                    // The front slot, index 0, is drawn without a shadow and the other slots with
                    // one.
                    if (i == 0)
                    {
                        charObj._showShadow = false;
                    }
                    else
                    {
                        charObj._showShadow = true;
                    }
                    charObj._enableNavmesh = false;
                    prefabHero.SetActive(true);
                    charObj.SetParticleScale(378.0f);

                    if (_mainLobby_Obj_Dic.ContainsKey(dataCode))
                    {
                        _mainLobby_Obj_Dic[dataCode] = prefabHero;
                    }
                    else
                    {
                        _mainLobby_Obj_Dic.Add(dataCode, prefabHero);
                    }

                    _mainLobby_Obj[i] = prefabHero;
                }
            }
            else
            {
                // A reused model is reparented and moved to the slot origin; its scale and
                // rotation are kept from when it was spawned.
                GameObject objHero = _mainLobby_Obj_Dic[dataCode];

                objHero.transform.parent = _ch_Position[i];
                objHero.transform.transform.localPosition = Vector3.zero;
                objHero.SetActive(true);

                _mainLobby_Obj[i] = objHero;
            }
        }
    }

	#region 퀘스트로비 이동
	/// <summary>
	/// Opens the quest lobby, hides the stage panel if it exists, switches the top bar and hides
	/// this lobby.
	/// </summary>
	public void OnGotoAdventureLobbyWithSelectArea()
	{
		QuestLobbyUI.Instance.Show ();

		if (StageDataPanel.Instance != null)
		{
			StageDataPanel.Instance.Hide();
		}

		TopInfoUI.Instance.ChangeState (TopInfoUI.TopInfoUIState.kQuestLobby);
		Hide();
	}
	#endregion


	#region 메인 로비 캐릭터 인벤 연결
	/// <summary>
	/// Shows the leader hero's icon; if the inventory is missing, the leader from an earlier call
	/// is used.
	/// </summary>
	public void SetMainHeroIcon()
	{
		if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null)
		{
			tempHero = HeroInven.Instance.GetLeaderHero();    
		}
		
		if (sprite_hero_icon != null && tempHero != null)
		{
			sprite_hero_icon.spriteName = tempHero.tableData.IconID;
		}
	}
	private HeroInfo tempHero;
	#endregion

	/// <summary>
	/// Counts down in whole seconds, writing the time string to the attack marker's label each
	/// second, and requests an under-attack check when it reaches zero. For example, time 3 shows
	/// 3, 2 and 1, and about 3 s later sends the check. Show and Hide stop it, and Show restarts it
	/// from the current blockTime.
	/// </summary>
	private IEnumerator ExpireTime(int time)
	{
		while (time > 0)
		{
			if (_obj_my_castle_attack != null)
			{
				_obj_my_castle_attack.GetComponentInChildren<UILabel>().text = GameUtil.GetTimeString(time);
			}

			yield return new WaitForSeconds(1);

			--time;
		}

		TownInfo.Instance.Send_C2S_CheckUnderAttack();
	}


	/// <summary>
	/// Button labels filled by Localization on the first show.
	/// </summary>
	public UILabel Txt_btn_Adventure;
	public UILabel Txt_btn_Battle;
	public UILabel Txt_btn_Castle;
	public UILabel Txt_btn_Shop;
	public UILabel Txt_btn_Guild;
	public UILabel Txt_btn_PictureBook;
	public UILabel Txt_btn_Hero;
	public UILabel Txt_btn_Notice;
	public UILabel Txt_btn_Attend;
	public UILabel Txt_btn_Event;
	public UILabel Txt_btn_Friend;
	public UILabel Txt_btn_Achievement;
	public UILabel Txt_btn_Castle_Join;
    public UILabel Txt_btn_ItemCreate;
	public UILabel Txt_btn_Costellation;


	#region 출석 이벤트

	public GameObject obj_attend_event_Obj;
	public UILabel Txt_btn_Attend_Event;
	public GameObject attend_new_sign;
	#endregion


    #region  이벤트 이미지

    public UILabel static_label_event_package;
    public UILabel static_label_btn_go;

    [Header("EventPackage")]
    public GameObject obj_event_package;
    #endregion

    #region  월드 보스 
    [Header("WorldBoss")]
    public GameObject obj_world_boss;
    public UILabel static_label_world_boss;
    public UILabel static_label_limit_time;
    #endregion

    #region 서브 메뉴
    [Header("SubMenu")]
    public GameObject obj_shop_sub_menu;
    public GameObject obj_castle_sub_menu;
    public UIToggle tgl_shop;
    public UIToggle tgl_castle;
    #endregion

    /// <summary>
    /// One entry per lobby slot with its name label, star sprites and star table, indexed like the
    /// party slots.
    /// </summary>
    public HeroUiData[] heroUiDatas;
    [System.Serializable]
    public class HeroUiData
    {
        public UILabel name;
        public UISprite[] stars;
        public UITable table_stars;
    }

    /// <summary>
    /// The castle lobby object is switched on first, so its handler runs on an active object.
    /// </summary>
    public void OnClickConstellation()
    {
        if (!CastleLobbyUI.Instance.gameObject.activeSelf)
        {
            CastleLobbyUI.Instance.gameObject.SetActive(true);
        }
        CastleLobbyUI.Instance.OnClickConstellation();
    }

    public void OnClickEventPackage()
    {
        if(EventLinkUI.Instance != null)
        {
            EventLinkUI.Instance.Show();
        }
    }

    #region 서브 메뉴 토글
    /// <summary>
    /// Keeps the shop and castle sub menus exclusive: opening the shop menu closes the castle menu
    /// and clears its toggle.
    /// </summary>
    public void OnClickToggleShop()
    {
        if (tgl_shop == null)
        {
            return;
        }

        if(tgl_shop.value)
        {
            obj_shop_sub_menu.gameObject.SetActive(true);
            if(obj_castle_sub_menu.gameObject.activeSelf)
            {
                tgl_castle.value = false;
                obj_castle_sub_menu.gameObject.SetActive(false);
            }
        }
        else
        {
            obj_shop_sub_menu.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Mirrors OnClickToggleShop, closing the shop menu when the castle menu opens.
    /// </summary>
    public void OnClickToggleCastle()
    {
        if (tgl_castle == null)
        {
            return;
        }

        if (tgl_castle.value)
        {
            obj_castle_sub_menu.gameObject.SetActive(true);
            if (obj_shop_sub_menu.gameObject.activeSelf)
            {
                tgl_shop.value = false;
                obj_shop_sub_menu.gameObject.SetActive(false);
            }
        }
        else
        {
            obj_castle_sub_menu.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Activates the castle lobby if needed, opens item creation there and refreshes town info.
    /// </summary>
    public void OnCreateItemClick()
    {
        if (!CastleLobbyUI.Instance.gameObject.activeSelf)
        {
            CastleLobbyUI.Instance.gameObject.SetActive(true);
        }

        CastleLobbyUI.Instance.OnCreateItemClick();

        TownInfo.Instance.Send_C2S_TownInfo();
    }
    #endregion

    #region ProtectCastle
    /// <summary>
    /// Shows the PvP lock notice for 2 s; each click starts another coroutine, and an earlier one
    /// still hides the notice when its own 2 s are up.
    /// </summary>
    public void OnClickPvpLock()
    {

        if (_obj_pvp_lock_notice != null)
        {
            StartCoroutine("CoWaitSetRemoveLockIcon", _obj_pvp_lock_notice);
        }
    }

    public void OnClickCastleLock()
    {
        if (_obj_castle_lock_notice != null)
        {
            StartCoroutine("CoWaitSetRemoveLockIcon", _obj_castle_lock_notice);
        }
    }

    /// <summary>
    /// Stops with the object or with StopAllCoroutines, in which case OnDisable hides the notice.
    /// </summary>
    private IEnumerator CoWaitSetRemoveLockIcon(GameObject icon)
    {
        icon.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        icon.gameObject.SetActive(false);
    }
    #endregion

    #region 출석 버튼 이벤트
    /// <summary>
    /// The call type is set on UserInfo before the attendance event request is sent.
    /// </summary>
    public void OnClickAttendEvent()
    {
        UserInfo.Instance.AttendEventCallType = UserInfo.AttendEventType.MainLobbyCallEvent;
        UserInfo.Instance.Send_C2S_AttendEvent();

    }
    #endregion
}
