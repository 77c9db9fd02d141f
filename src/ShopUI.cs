/*
 * Drives the in-game store screen. It asks the server for the catalogue and the user's shop state,
 * then builds a pooled list of product slots for the selected tab. A product click becomes a
 * balance check, a confirmation box, and then a purchase or in-app request. Server replies arrive
 * through packet handlers registered in Awake, which store each reply in fields such as _prShopUI
 * and _prShopUIPurchase for later methods to read. _isUpdate is cleared when a request goes out
 * and set when its reply is handled, and WaitOnClickTab waits on it before selecting a tab.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 상점
/// </summary>
public class ShopUI : MonoBehaviour
{
	/// <summary>
	/// Set to the single live instance in Awake; other screens, and OnClickSendPresent in this
	/// class, reach the shop through it.
	/// </summary>
	public static ShopUI Instance;

	/// <summary>
	/// Screen states. The category values start at 10, so subtracting 10 gives tab index 0 to 4,
	/// which is used for both _toggles and the table's Tab_Pos; for example kGold is 12, giving
	/// toggle 2 and the rows with Tab_Pos 2.
	/// </summary>
	public enum LocalState
	{
		kUnknown = 0, 
		kMain,
		kClose,

		// 대분류
		kDraw = 10,
		kGem,
		kGold,
		kKey,
		kEtc,
	}

	/// <summary>
	/// Result codes from the server, cast from the reply's integer result in SetDataShopPurchase;
	/// declaration order fixes the values (kSuccess 0 through kLevelLimit 11), so members must not
	/// be reordered or inserted. Results of 999 or more are handled before this cast.
	/// </summary>
	public enum PurchaseResult
	{
		kSuccess = 0,
		kNotEnoughMoney,
		kEventOverDue,
		kPurchaseFail,	// *비교용!! 결제 실패
		kBuyCountOver,
		kHeroInvenOver,
		kUnique,
		kCoolTime,
		kHacking,
		kMonthLimitTime,
		kItemInvenOver,
		kLevelLimit,
		
	}
	
	public	enum	PurchaseEventType
	{
		kNormal = 0,
		kFirst,
		kLoad,
		kMonth,
	}


	/// <summary>
	/// Set by SwitchStage for kMain and by SwitchState for a category tab; kClose leaves it
	/// unchanged.
	/// </summary>
	LocalState _state;
	public LocalState State { get { return _state; } }

	/// <summary>
	/// Tab captions; Localization writes key i into entry i of both arrays.
	/// </summary>
	public UILabel[] _staticLabels;
	public UILabel[] _staticTabLabels;
	
	/// <summary>
	/// Screen stages; SwitchStage turns on entry 0 for kMain and turns off every entry for kClose.
	/// </summary>
	public GameObject[] _stages;

	/// <summary>
	/// Five category toggles; the index is the tab state minus 10.
	/// </summary>
	public UIToggle[] _toggles;

	/// <summary>
	/// False while a shop info, purchase, present or friend-find request is in flight, and true
	/// once its reply is handled; WaitOnClickTab polls it.
	/// </summary>
	bool _isUpdate;
	public bool IsUpdate { get { return _isUpdate; } }

	public UITable _slotRoot;
	public GameObject _slotPrefab;
	public SpringPosition _springPosition;
	public UIDraggableCamera _draggableCamera;
	/// <summary>
	/// Pool of slot objects under _slotRoot; it only grows, and entries past the current row count
	/// are left inactive rather than destroyed.
	/// </summary>
	public List<GameObject> _slotObjList = new List<GameObject>();

	/// <summary>
	/// Rows of the current tab, rebuilt by SwitchState; slot i shows row i.
	/// </summary>
	public List<StoreAOSTableData> _slotAosDataList = new List<StoreAOSTableData>();
	public List<StoreIOSTableData> _slotIosDataList = new List<StoreIOSTableData>();

	/// <summary>
	/// Product that the next purchase request uses. It is set by OnClickProduct or the
	/// Send_ShopUI_Purchase(StoreBaseTableData) overload and read again when the reply arrives, so
	/// it must not change between request and reply.
	/// </summary>
	public StoreBaseTableData _activeProductData = new StoreBaseTableData();

	/// <summary>
	/// Last shop info reply; Recv_Shop_Info replaces its null event and cooldown arrays with empty
	/// ones so slot setup can loop over them.
	/// </summary>
	public S2C_ShopUI _prShopUI;
	public S2C_ShopUI_Purchase _prShopUIPurchase;
	private S2C_ShopUI_Present _prShopUIPresent;
	private S2C_FriendFind _prShopUISearchFriend;

	// Background
	public UISprite _background;
	/// <summary>
	/// Alpha of the background, captured in Awake.
	/// </summary>
	float _backgroundAlpha;

	// [선물] 친구 리스트
	public GameObject _presentFriendList;
	public UILabel _lblGoldCount;
	public UILabel _lblGemCount;
	public UILabel _lblPointCount;
	public UILabel _lblVipCount;
	
	//이벤트 표시
	public UILabel _static_Label_Event_Date;
	public UILabel _label_Event_Date;
	public UISprite[] _tab_Event_Sprites;
	/// <summary>
	/// Passed to each slot in SetupSlotObject; SwitchState resets it to false every time.
	/// </summary>
	private bool		_isEventStore;

	public UIButton _btnTopInfo;

	//	구입 관련 ItemID, Count 저장
	string priceItemIcon = string.Empty;
	string priceItemCount = string.Empty;

	/// <summary>
	/// Currency type of the active product's price; a value of 0 stops OnClickProduct before its
	/// currency switch.
	/// </summary>
	private ItemTypeEnum itemType;

	private bool _showEventPopup;

	/// <summary>
	/// Filled by CheckMonthPackage from item table id 8801; PrcMonthPackageBuy reads this item for
	/// product 3101.
	/// </summary>
	public bool _isBuyMonthPackage;
	public ItemInfo _tempMonthPackageItem;

	/// <summary>
	/// Filled from item table id 8802; PrcMonthPackageBuy reads it for product 3102.
	/// </summary>
	public bool _isBuyMonthPackage2;
	public ItemInfo _tempMonthPackageItem2;
	
	/// <summary>
	/// Written by UnDisplayCharacterModel with the cool_time of the last purchase reply, keeping
	/// one entry per product ID.
	/// </summary>
	public Dictionary<int, int> _buyCoolTimeItem = new Dictionary<int, int>();		// key : id, value : cooltime

	public Dictionary<int, int> _productRealCoolTime = new Dictionary<int, int>();	// key : id, value : cooltime		**쿨타임 실시간 갱신 X, 구입 버튼 누를 때 담아 두는 변수임

	/// <summary>
	/// Hidden by Show, then re-shown and cleared by Hide, so a screen that lay under the shop
	/// reappears after the shop closes.
	/// </summary>
	public GameObject _saveActiveObject = null;				//	이전에 보여주고 있던 UI

	/// <summary>
	/// True until the first tab selection. Show uses it to localize labels only once, and
	/// OnClickTab1 uses it to ignore the first toggle event.
	/// </summary>
	bool _isFirstShow = true;
	
	/// <summary>
	/// Keeps the first instance. A duplicate destroys its GameObject and returns before registering
	/// packet handlers, so each reply is handled only once.
	/// </summary>
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}

		if (_background != null)
		{
			_backgroundAlpha = _background.alpha;
		}

		// Each handler runs when the server answers the matching packet type; event purchases
		// share the shop purchase result path.
		PacketManager.Instance.AddPacket(PacketType.Shop_Info, new EventHandler(Recv_Shop_Info));
		PacketManager.Instance.AddPacket(PacketType.Shop_Purchase, new EventHandler(Recv_ShopUI_Purchase));
		PacketManager.Instance.AddPacket(PacketType.Shop_Present, new EventHandler(Recv_ShopUI_Present));
		// 이벤트 구입
		PacketManager.Instance.AddPacket(PacketType.Event_Purchase, new EventHandler(Recv_ShopUI_EventPurchase));
	}

	void OnEnable()
	{
		IsOpenEventShop();
	}

	/// <summary>
	/// When the app returns to the foreground (pauseStatus false), requests fresh shop info. The
	/// reply handler calls Show, which opens the shop unless the looted history screen is open.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus)
		{
			Send_Shop_Info();
		}
	}

	// Use this for initialization
	void Start()
	{
		
	}
	
	/// <summary>
	/// Fills the tab captions from the message table. Label i takes key i, so the key order must
	/// match _staticLabels and _staticTabLabels. Labels beyond the five keys, and lookups that
	/// return an empty string, keep their existing text.
	/// </summary>
	private void Localization()
	{
		string[] labels =
		{
			"Text_Tab1_ShopUI_Draw",
			"Text_Tab3_ShopUI_Gem",
			"Text_Tab2_ShopUI_Gold",
			"Text_Tab4_ShopUI_Key",
			"Text_Tab5_ShopUI_Etc"
		};

		string s = string.Empty;

		for (int i = 0; i < _staticLabels.Length; ++i)
		{
			if (_staticLabels[i] != null && i < labels.Length && !string.IsNullOrEmpty(labels[i]))
			{
				s = InGameMessageTable.GetPropertyFromLanguage(labels[i]);

				if (!string.IsNullOrEmpty(s))
				{
					_staticLabels[i].text = s;
					_staticTabLabels[i].text = s;
				}
			}
		}

		if (_static_Label_Event_Date != null)
		{
			_static_Label_Event_Date.text = InGameMessageTable.GetPropertyFromLanguage("_static_Label_Event_Date");
		}

		// Every event badge starts hidden; CheckEventData only switches badges on.
		for (int i = 0; i < _tab_Event_Sprites.Length; ++i)
		{
			_tab_Event_Sprites[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the shop and rebuilds the tab shown last, which is kDraw on the first call. The order
	/// matters: the old purchase reply is dropped, event badges and month-package state are
	/// refreshed, and the main stage is activated before SwitchState builds slots. The method
	/// returns early when the looted history screen is open, after the market list call has already
	/// gone out.
	/// </summary>
	public void Show()
	{
		if (_isFirstShow)
			Localization();

		// Requests the market item list on every call, including calls that take the early return
		// below.
		StoveSDK.invoke(StoveSDK.StoveAPI.GETMARKETITEMLIST);

		if(LootedHistoryUI.Instance != null && LootedHistoryUI.Instance.gameObject.activeSelf == true){
			return;
		}

		if(SomeoneUI.Instance != null && SomeoneUI.Instance.gameObject.activeSelf == true){
			SomeoneUI.Instance.gotoMailUI();
		}
		
		if (GuardianUI.Instance != null && GuardianUI.Instance._characterPosition.activeInHierarchy)
		{
			GuardianUI.Instance.GuardianCharacterSetAcive(false);
		}

		// Must be active before SwitchState runs, because the slots are built as children of this
		// object.
		gameObject.SetActive(true);

		//---- 구입할 아이템 종류에 따른 변수 관리 ----------------------
		PrepareVariable();

		CheckEventData();
		CheckMonthPackage();

		SwitchStage(LocalState.kMain);
		// _last_state holds the last chosen tab, so reopening the shop returns to it.
		SwitchState(_last_state);

		if(TownObjectInfoUI.Instance != null && TownObjectInfoUI.Instance.gameObject.activeSelf == true){
			TownObjectInfoUI.Instance.DummyObjSetActive(false);
		}

		if(TownCastleInfoUI.Instance != null && TownCastleInfoUI.Instance.gameObject.activeSelf == true){
			TownCastleInfoUI.Instance.DummyObjSetActive(false);
		}

		if(this._saveActiveObject != null){
			this._saveActiveObject.SetActive (false);
		}

	}
	
	/// <summary>
	/// Deactivates the shop, closes the present panel, and shows the guardian character again if
	/// its position object is inactive. It also restores any screen saved in _saveActiveObject and
	/// clears that field.
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);

		if (ShopUIPresentPanel.Instance != null && 
		    ShopUIPresentPanel.Instance.gameObject.activeSelf == true)
		{
			ShopUIPresentPanel.Instance.gameObject.SetActive(false);
		}
		
		if (GuardianUI.Instance != null && !GuardianUI.Instance._characterPosition.activeSelf)
		{
			GuardianUI.Instance.GuardianCharacterSetAcive(true);
		}

		if (_saveActiveObject != null)
		{
			_saveActiveObject.SetActive(true);
			_saveActiveObject = null;
		}
	}

	/// <summary>
	/// Closes the shop and restores the top info bar, plus any refresh calls, for the screen
	/// beneath it. The branches are tried in order and only the first match runs, so an earlier
	/// screen wins when several are active; the fallback is the main lobby state. The picture book
	/// refresh runs separately, and Hide is always called last.
	/// </summary>
	public void HideBeforeCheck(){
	
		if (AchievementUI.Instance != null && AchievementUI.Instance.gameObject.activeSelf == true){

			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kAchievementUI);

		}else if(MainLobbyUI.Instance != null && MainLobbyUI.Instance.gameObject.activeSelf == true){


			// In the main lobby with the tutorial cleared, the daily reward popup is preferred.
			// Without it, a new-sign request is sent only when no other popup screen is enabled
			// and the top bar is in the main lobby state.
			if(TutorialUI.Instance == null || TutorialUI.Instance.IsClearTutorial()){
				// 출석
				// 데일리 리워드는 이벤트 구입 확인 후 보여준다.
				if(DailyRewardUI.Instance != null){

					DailyRewardUI.Instance.Show();

				}else if(SomeoneUI.Instance == null || SomeoneUI.Instance.IsEnable == false){
					
					if (TopInfoUI.Instance && TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kMainLobbyUI)
						MainLobbyUI.Instance.Send_C2S_Lobby_NewSign();
				}
			}

		}else if(GuildMakeUI.Instance != null && GuildMakeUI.Instance.GuildMakeState == GuildMakeUI.GuildMakeType.kDispatch){

			GuildMakeUI.Instance.RefreshDispatchHeroList();

		}else if(GuildSupportUI.Instance != null && GuildSupportUI.Instance.gameObject.activeSelf == true){


			GuildSupportUI.Instance.Show(GuildSupportUI.ShowFromEnum.kGuildSupportUI);

			
		}else if(QuestLobbyUI.Instance != null && QuestLobbyUI.Instance.gameObject.activeInHierarchy){
			
			QuestLobbyUI.Instance.Show();
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kQuestLobby);

			
		}else if(MailUI.Instance != null && MailUI.Instance.gameObject.activeInHierarchy){
			

			MailUI.Instance.Show();

		}else if(TownObjectInfoUI.Instance.gameObject.activeSelf == true){


			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownObjectInfo);
			TownObjectInfoUI.Instance.UpdateTopInfo();
			TownObjectInfoUI.Instance.DummyObjSetActive(true);
			TownObjectInfoUI.Instance.UpdateUI();

		}else if(TownCastleInfoUI.Instance.gameObject.activeSelf == true){
			
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownObjectInfo);
			TownCastleInfoUI.Instance.DummyObjSetActive(true);
			TownCastleInfoUI.Instance.UpdateUI();
			
		
		}else if(FriendUI.Instance.gameObject.activeInHierarchy){

			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kFriendUI);

		}else if(CostumeUI.Instance.gameObject.activeInHierarchy){
		
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCostumeListUI);
			
		}else if(FormationManageUI.Instance.gameObject.activeInHierarchy){

			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kFormationManageUI);
			
		}else if(PvpModeUI.Instance.gameObject.activeInHierarchy){
		
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpMode);

		}else if(PvpTeamUI.Instance.gameObject.activeInHierarchy){
		
			PvpTeamManager.Instance.Send_C2S_PvpInfo();
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpTeam);
			
		}else if(PvpArenaUI.Instance.gameObject.activeInHierarchy){
		
			PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Info();
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpArena);
			
		}else if(CastleLobbyUI.Instance.gameObject.activeSelf){
			
			if(TownInfoUI.Instance.gameObject.activeSelf){
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownInfoUI);
			}else if(GuardianUI.Instance.gameObject.activeSelf){
				
				if(GuardianUpgradeUI.Instance.gameObject.activeSelf){
					TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuardianUpgrade);
				}else{
					TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuardianInfo);
				}
			
			}else if(ItemCreateUI.Instance.gameObject.activeSelf){
				
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kItemCreateUI);
				
			}else if(ConstellationUI.Instance.gameObject.activeSelf){
				
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kConstellationUI);
				
			}else if(CastleBattleUI.Instance.gameObject.activeSelf){
				
				if(CastleBattleEnemyInfoUI.Instance.gameObject.activeSelf){
					TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleEnemyInfoUI);
				}else{
					TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleBattleReadyUI);
				}
				
			}else if(CastleMissionUI.Instance.gameObject.activeSelf){
				
				if(CastleMissionTeamUI.Instance.gameObject.activeSelf){
					TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCaatleMissionTeamUI);
				}else if(CastleMissionEnemyInfoUI.Instance.gameObject.activeSelf){
					TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleMissionEnemyInfoUI);
				}else{
					TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleMissionUI);
				}
				
			}else{
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
			}
			
		}else if(SomeoneUI.Instance != null && SomeoneUI.Instance._isGotoMail == true){

			SomeoneUI.Instance.returnSomeOneUI();
			
		}else if(ManagementUI.Instance != null && ManagementUI.Instance.CurrentManageType != ManagementUI.ManagementUIState.kNone){
		
			TopInfoUI.Instance.ChangeState(ManagementUI.Instance.CurrentManageUI.TopInfoData);
			if (ManagementPopupUI.Instance)
				ManagementPopupUI.Instance.ShopToShow();
			
			if(ManagementUI.Instance.CurrentManageUI != null){
				ManagementUI.Instance.CurrentManageUI.AfterShop();
			}
			
		}else if(AdvReadyUI.Instance != null && AdvReadyUI.Instance.gameObject.activeInHierarchy){
		
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIAdv);
			AdvReadyUI.Instance.Show(AdvReadyUI.Instance._stage_idx);
			
		}else if(HeroManageUI.Instance.gameObject.activeInHierarchy){
		
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroManageUI);
			
		}else if(GuildBattleUI.Instance != null && GuildBattleUI.Instance.gameObject.activeSelf){

			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildBattleUI);

		}else if(GuildMainUI.Instance != null && GuildMainUI.Instance.gameObject.activeInHierarchy){
		
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildMainUI);
			
		}else if(ChallengeTowerUI.Instance != null && ChallengeTowerUI.Instance.gameObject.activeInHierarchy){
		
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kChallengeTowerUI);
			
		}else if(ChallengeTowerReady.Instance != null && ChallengeTowerReady.Instance.gameObject.activeInHierarchy){
		
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kChallengeTowerReady);
			
		}else{
			
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
			
		}

		// Reopens the picture book on its first tab.
		if (PictureBookUI.Instance != null && PictureBookUI.Instance.gameObject.activeSelf)
		{
			PictureBookUI.Instance.Show();
			PictureBookUI.Instance._tabs[0].value = true;
			PictureBookUI.Instance.OnClickTab1();
		}

		Hide();
	}

	//---- 구입할 아이템 종류에 따른 변수 관리 ----------------------
	void PrepareVariable()
	{
		// Drops the previous purchase reply so SetDataShopPurchase cannot read a stale result.
		if (_prShopUIPurchase != null)
		{
			_prShopUIPurchase = null;
		}
	}

	/// <summary>
	/// Turns on event badges. For each sale event with a positive id, every table row with that ID
	/// lights the badge at the row's Tab_Pos, so an event on a row with Tab_Pos 3 lights badge 3.
	/// The draw badge is also lit when any of the four gacha-up events is active, and no badge is
	/// switched off here.
	/// </summary>
	public void CheckEventData()
	{
		if (_prShopUI != null && _prShopUI.normal_event != null && 0 < _prShopUI.normal_event.Length)
		{
			for (int n = 0; n < _prShopUI.normal_event.Length; ++n)
			{
				if (_prShopUI.normal_event[n] != null && 0 < _prShopUI.normal_event[n].id)
				{
					for (int i = 0; i < Table<StoreAOSTableData>.DataList.Length; ++i)
					{
						if (Table<StoreAOSTableData>.DataList[i].ID == _prShopUI.normal_event[n].id)
						{
							_tab_Event_Sprites[Table<StoreAOSTableData>.DataList[i].Tab_Pos].gameObject.SetActive(true);
						}
					}
				}
			}
		}

		if (UserInfo.Instance.IsActiveEvent(EventID.kItemGachaUp) || 
		    UserInfo.Instance.IsActiveEvent(EventID.kHeroGachaUp) || 
		    UserInfo.Instance.IsActiveEvent(EventID.kMeterielGachaUp) || 
		    UserInfo.Instance.IsActiveEvent(EventID.kTargetHeroGachaUp))
		{
			_tab_Event_Sprites[0].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Only kMain and kClose have an effect: kMain turns on the first stage and records the state,
	/// and kClose turns off every stage without changing _state.
	/// </summary>
	public void SwitchStage(LocalState state)
	{
		switch (state)
		{
		case LocalState.kMain:
			_stages[0].SetActive(true);
			_state = state;
			break;
			
		case LocalState.kClose:
			for (int i = 0; i < _stages.Length; ++i)
			{
				_stages[i].SetActive(false);
			}
			break;
		}
	}

	/// <summary>
	/// Tab restored on the next Show; starts at the draw tab.
	/// </summary>
	LocalState		_last_state = LocalState.kDraw;

	/// <summary>
	/// Rebuilds the slot list for one of the five category tabs and ignores every other state. It
	/// remembers the tab, checks its toggle, and keeps the table rows whose Tab_Pos equals state
	/// minus 10. It then notifies the event popup for the draw and gold tabs, hides the pooled
	/// slots, and grows and fills the pool. A tab with no rows ends with every slot hidden and no
	/// reposition.
	/// </summary>
	public void SwitchState(LocalState state)
	{
		if(state == LocalState.kDraw || 
		   state == LocalState.kGold || 
		   state == LocalState.kGem ||
		   state == LocalState.kKey || 
		   state == LocalState.kEtc)
		{
			_last_state = state;
			
			_slotAosDataList.Clear();

			_isEventStore	= false;

			// Maps the tab to its toggle, for example kGem (11) to toggle 1.
			_toggles[(int)state - 10].value = true;
			_slotAosDataList = Table<StoreAOSTableData>.TableList.FindAll(data =>
			{
				return data.Tab_Pos.Equals((int)state - 10);
			});
			
			_state = state;

			if( _state == LocalState.kDraw )
			{// 뽑기
				if(BigSizeEventPopupUI.Instance != null){
					BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kShopDraw);
				}				
			}else if( _state == LocalState.kGold )
			{// 금화
				if(BigSizeEventPopupUI.Instance != null){
					BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kShopGold);
				}
			}
			
			ClearSlotObject();
			int slotDataCnt = _slotAosDataList.Count;
			if (0 < slotDataCnt)
			{
				CreateSlotObject(slotDataCnt);
				SetupSlotObject();
			}			
		}
	}

	/// <summary>
	/// Hides every pooled slot; SetupSlotObject turns back on only the ones the new rows need.
	/// </summary>
	private void ClearSlotObject()
	{
		if(0 < _slotObjList.Count)
		{
			for (int i = 0; i < _slotObjList.Count; ++i)
			{
				_slotObjList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Grows the pool to the row count and never shrinks it. With 3 slots and 7 rows it adds 4
	/// copies of _slotPrefab under _slotRoot; with 7 slots and 3 rows it adds none.
	/// </summary>
	private void CreateSlotObject(int slotDataCnt)
	{
		if (0 < slotDataCnt && _slotObjList != null)
		{
			int slotObjCnt = _slotObjList.Count;
			if (slotObjCnt < slotDataCnt)
			{
				for (int i = 0; i < (slotDataCnt - slotObjCnt); ++i)
				{
					_slotObjList.Add(NGUITools.AddChild(_slotRoot.gameObject, _slotPrefab));
				}
			}
		}
	}

	/// <summary>
	/// Fills the slots from the current rows, then layers server data on top, matched by product
	/// ID. Sale events go to any pooled slot that matches, while cooldowns and buy counts go only
	/// to active slots. Each cooldown also receives the product's buy count from
	/// GetOverrideBuyCount. The method reads _prShopUI, so a shop info reply must have arrived
	/// first.
	/// </summary>
	private void SetupSlotObject()
	{
		if (_slotAosDataList != null && _slotObjList != null)
		{
			int slotDataCnt = _slotAosDataList.Count;
			int slotObjCnt = _slotObjList.Count;
			if (0 < slotDataCnt && 0 < slotObjCnt)
			{
				// After CreateSlotObject the pool is at least as large as the row list, so this
				// holds, and slot i is activated and given row i.
				if (slotDataCnt <= slotObjCnt)
				{
					for (int i = 0; i < slotObjCnt; ++i)
					{
						if (i < slotDataCnt)
						{
                            _slotObjList[i].gameObject.SetActive(true);
					        _slotObjList[i].GetComponent<ShopUIAosSlot>().Setup(_slotAosDataList[i], _draggableCamera, _isEventStore);
						}
					}
				}

				if (_prShopUI.normal_event.Length > 0)
				{
					for (int i = 0; i < _prShopUI.normal_event.Length; ++i)
					{
						for (int j = 0; j < slotObjCnt; ++j)
						{
							// Unlike the cooldown and buy-count loops below, this one does not
							// skip inactive slots.
							if (_slotObjList[j].GetComponent<ShopUIAosSlot>()._slotData.ID == _prShopUI.normal_event[i].id)
							{
								_slotObjList[j].GetComponent<ShopUIAosSlot>().SetupEventData(_prShopUI.normal_event[i]);
							}
						}
					}
				}

				// int[] cool_time - 쿨타임
				if (_prShopUI.cooltime_datas != null && _prShopUI.cooltime_datas.Length > 0)
				{
					for (int i = 0; i < _prShopUI.cooltime_datas.Length; ++i)
					{
						for (int j = 0; j < _slotObjList.Count; ++j)
						{
							if (_slotObjList[j].GetComponent<ShopUIAosSlot>()._slotData.ID == _prShopUI.cooltime_datas[i].id &&
							    _slotObjList[j].GetComponent<ShopUIAosSlot>().gameObject.activeSelf == true)
							{
								_slotObjList[j].GetComponent<ShopUIAosSlot>().SetupCooltimeData(_prShopUI.cooltime_datas[i].cool_time, GetOverrideBuyCount(_prShopUI.cooltime_datas[i].id));
							}
						}
					}
				}

				// int[] buy_count - 누적 구입 횟수
				if (_prShopUI.override_datas != null && _prShopUI.override_datas.Length > 0)
				{
					for (int i = 0; i < _prShopUI.override_datas.Length; ++i)
					{
						for (int j = 0; j < _slotObjList.Count; ++j)
						{
							if (_slotObjList[j].GetComponent<ShopUIAosSlot>()._slotData.ID == _prShopUI.override_datas[i].id &&
							    _slotObjList[j].GetComponent<ShopUIAosSlot>().gameObject.activeSelf == true)
							{
								_slotObjList[j].GetComponent<ShopUIAosSlot>().SetupOverrideData(_prShopUI.override_datas[i].buy_count);
							}
						}
					}
				}
			}

			// 하위 탭으로 갔을 때, 바로 보이도록 전체 스크롤 가능 여부 체크
			if (slotDataCnt < 4)
			{
				// With fewer than four rows, horizontal dragging is turned off (scale x 0) so a
				// short tab appears without scrolling; four or more rows allow dragging.
				_draggableCamera.scale.x = 0.0f;
			}
			else
			{
				_draggableCamera.scale.x = 1.0f;
			}
			
			// Resets layout and scroll position after the set of visible slots has changed.
			SlotReposition();
		}
	}

	/// <summary>
	/// Returns the buy_count of the first override entry whose id matches. It returns 0 when there
	/// is no match or the array is null.
	/// </summary>
	private int GetOverrideBuyCount(int id)
	{
		if (_prShopUI.override_datas != null)
		{
			for (int k = 0; k < _prShopUI.override_datas.Length; ++k)
			{
				if (_prShopUI.override_datas[k] != null && _prShopUI.override_datas[k].id == id)
				{
					return _prShopUI.override_datas[k].buy_count;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Asks the table to lay out its children again, stops any spring motion, and puts the drag
	/// camera back at its origin, so a newly built list starts at its beginning.
	/// </summary>
	public void SlotReposition()
	{
		_slotRoot.repositionNow = true;
		_springPosition.enabled = false;
		_draggableCamera.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Index of the first checked toggle, or 0 when none is checked.
	/// </summary>
	private int OnToggleTabIdx()
	{
		for (int i = 0; i < _toggles.Length; ++i)
		{
			if (_toggles[i].value)
			{
				return i;
			}
		}

		return 0;
	}
	
	/// <summary>
	/// The first toggle event after the shop opens does not rebuild, because Show has already
	/// switched to _last_state; it only clears _isFirstShow. Later events with this toggle checked
	/// switch to the draw tab.
	/// </summary>
	public void OnClickTab1()
	{
		if (_toggles[0].value && !_isFirstShow)
		{
			SwitchState(LocalState.kDraw);
		}

		_isFirstShow = false;
	}

	/// <summary>
	/// Each tab handler acts only when its toggle has turned on, so the event for a toggle turning
	/// off does nothing; this one selects the gem tab at toggle 1.
	/// </summary>
	public void OnClickTab2()
	{
		if (_toggles[1].value)
		{
			SwitchState(LocalState.kGem);
		}
	}

	/// <summary>
	/// Gold tab at toggle 2; before switching, it reports the tab click to the event popup.
	/// </summary>
	public void OnClickTab3()
	{
		if (_toggles[2].value)
		{
			if(BigSizeEventPopupUI.Instance != null){
				BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kShopGoldTabClick);
			}

			SwitchState(LocalState.kGold);
		}
	}
	
	public void OnClickTab4()
	{
		if (_toggles[3].value)
		{
			SwitchState(LocalState.kKey);
		}
	}
	
	public void OnClickTab5()
	{
		if (_toggles[4].value)
		{
			SwitchState(LocalState.kEtc);
		}
	}

	// 각 메뉴에서의 매물 품목 선택
	public void OnClickProduct(int productID)
	{
		// A productID of -1 means buy the current _activeProductData again, and other negative IDs
		// are ignored. Any other ID is looked up among the current tab's rows, and a missing ID
		// ends the call. Free products are sent at once. Otherwise the price currency and text are
		// worked out, and the balance for that currency is checked before a confirmation box or a
		// direct repurchase.
		if (productID < 0 && productID != -1)
		{
			return;
		}

		if (productID != -1)
		{
			_activeProductData = _slotAosDataList.Find(data =>
			                                 {
				return data.ID == productID;
			});
		}

		if (_activeProductData == null)
		{
			return;
		}

		// 무료 아이템이면 바로 서버에 결제 요청함 ***
		for (int i = 0; i < _slotObjList.Count; ++i)
		{			
			// A slot whose product is marked free skips the price checks and the confirmation box.
			if (_slotObjList[i].GetComponent<ShopUIAosSlot>()._slotData.ID == _activeProductData.ID)
			{
				if (_slotObjList[i].GetComponent<ShopUIAosSlot>() != null &&
				    _slotObjList[i].GetComponent<ShopUIAosSlot>().isFree == true)
				{
					Send_ShopUI_Purchase();
					return;
				}
			}
		}

		// 필요한 아이템 갯수가 있는지 확인 ***
		if (_activeProductData.Sell_Item_ID != 0)
		{
			// A price item means an in-game currency; its item type selects the balance check
			// below, and its icon is shown in the box.
			itemType = Table<ItemTableData>.GetProperty(_activeProductData.Sell_Item_ID).ItemType;

			priceItemIcon = Table<ItemTableData>.GetProperty(_activeProductData.Sell_Item_ID).IconID;
			// When sale events exist, the price text uses the matching event's sale_count.
			// Otherwise it uses the table price with thousands separators, so 1500 shows as 1,500.
			if (_prShopUI.normal_event != null && _prShopUI.normal_event.Length > 0)
			{
				for (int i = 0; i < _prShopUI.normal_event.Length; ++i)
				{
					if (_prShopUI.normal_event[i].id == _activeProductData.ID)
					{
						priceItemCount = _prShopUI.normal_event[i].sale_count.ToString();
						break;
					}

					priceItemCount = _activeProductData.Sell_Item_Count.ToString("N0");
				}
				
			}
			else
			{
				priceItemCount = _activeProductData.Sell_Item_Count.ToString("N0");				
			}
		}
		else
		{
			// Products without a price item are real-money products, priced by Won.
			itemType = ItemTypeEnum.kCash;

			if (_activeProductData.Sell_Item_ID != 0)
			{
				priceItemIcon = Table<ItemTableData>.GetProperty(_activeProductData.Sell_Item_ID).IconID;
			}

			priceItemCount = _activeProductData.Won.ToString("N0");
		}

		// An itemType of 0 skips every check, so such a product does nothing here.
		if (itemType != 0 && UserInfo.Instance != null)
		{
			int currentCount;
			int buyCount;
			int	continueDaykey;
			
			string expText = string.Empty;
			string buyStr = InGameMessageTable.GetPropertyFromLanguage("Buy");
			switch (itemType)
			{
			// For gems, a direct click compares the balance with the price, using the event's
			// sale_count when an event matches. A repurchase (-1) compares with Discount_Gem, or
			// with the event's continue_sale_count when that is positive.
			case ItemTypeEnum.kJewel:
				currentCount = UserInfo.Instance.UserInfoData.gem;
				buyCount = _activeProductData.Sell_Item_Count;
				continueDaykey = _activeProductData.Discount_Gem;
				
				if (_prShopUI.normal_event != null)
				{
					for (int i = 0; i < _prShopUI.normal_event.Length; ++i)
					{
						if (_prShopUI.normal_event[i].id == _activeProductData.ID)
						{
							buyCount = _prShopUI.normal_event[i].sale_count;
							
							if(_prShopUI.normal_event[i].continue_sale_count > 0)
							{
								continueDaykey = _prShopUI.normal_event[i].continue_sale_count;
							}
							
							break;
						}
					}
				}
				
				// Example: with 50 gems and a sale price of 60, the shortage box appears. Its
				// button names this class's BuyGem method by string, which opens the gem tab, so a
				// rename must be matched here.
				if ((0 < productID && currentCount < buyCount) || (productID == -1 && currentCount < continueDaykey))
				{
					if (MessageBoxUI.Instance != null)
					{
						// "보유 %s이 부족합니다."
						expText = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUI_MessageBox_NeedPriceItem2"), InGameMessageTable.GetPropertyFromLanguage("Gem"));
                        MessageBoxUI.Instance.PushMessageBox(expText, gameObject, "BuyGem", buyStr);
					}
					
					return;

				}
				else
				{
					if (productID == -1)
					{
						Send_ShopUI_Purchase(true);
					}
					else
					{
						ConfirmPopup(_activeProductData, priceItemIcon, priceItemCount, buyStr, itemType);
					}
				}
				
				break;
				
			// Gold is compared only with the table price, with no event adjustment and no
			// repurchase path; the shortage box names BuyGold.
			case ItemTypeEnum.kGold:
				currentCount = UserInfo.Instance.UserInfoData.gold;
				if (currentCount < _activeProductData.Sell_Item_Count)
				{
					if (MessageBoxUI.Instance != null)
					{
						// "보유 %s이 부족합니다."
						expText = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUI_MessageBox_NeedPriceItem"), InGameMessageTable.GetPropertyFromLanguage("ItemType_Gold"));
                        MessageBoxUI.Instance.PushMessageBox(expText, gameObject, "BuyGold", buyStr);
					}
					
					return;

				}
				
				ConfirmPopup(_activeProductData, priceItemIcon, priceItemCount, buyStr, itemType);
				break;
				
			// Friendship points allow the -1 repurchase path like gems, but the shortage box has
			// no follow-up button.
			case ItemTypeEnum.kHeart:
				currentCount = UserInfo.Instance.UserInfoData.friendship_point;
				if (currentCount < _activeProductData.Sell_Item_Count)
				{
					if (MessageBoxUI.Instance != null)
					{
						// "보유 Heart가 부족합니다."
						expText = InGameMessageTable.GetPropertyFromLanguage("ShopUI_Lack_Heart");
						MessageBoxUI.Instance.PushMessageBox(expText);
					}
					
					return;
				}

				if( productID == -1 )
				{
					Send_ShopUI_Purchase( true );
				}else{
					
					ConfirmPopup(_activeProductData, priceItemIcon, priceItemCount, buyStr, itemType);
				}
				
				break;
				
			// Giftable real-money products (Gift_Type 1) open the friend picker when the friend
			// list has entries and show a no-friends message when it is empty. When the list is
			// not loaded yet, they only request it, without opening the picker in this call.
			case ItemTypeEnum.kCash:

				if (_activeProductData.Gift_Type == 1 &&
				    _presentFriendList != null)
				{
					if(UserInfo.Instance.FriendList.friend_list != null){

						if(UserInfo.Instance.FriendList.friend_list.Length>0){
			
							_presentFriendList.gameObject.SetActive(true);
							ShopUIPresentPanel.Instance.UpdateFriendList();
						}else{
						
							MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUIFriendSeachNoData"));
						}
					}else{
					
						UserInfo.Instance.Send_C2S_FriendList();
					}
				}
				else
				{
					ConfirmPopup(_activeProductData, priceItemIcon, priceItemCount, buyStr, itemType);
				}
				
				break;
				
			// Draw boxes take no action here.
			case ItemTypeEnum.kDrawBox:
				break;
				
			// VIP points are checked only against the table price.
			case ItemTypeEnum.kVipPoint:
				currentCount = UserInfo.Instance.UserInfoData.vip_point;
				if (currentCount < _activeProductData.Sell_Item_Count)
				{
					if (MessageBoxUI.Instance != null)
					{
						// "보유 Vip포인트가 부족합니다."
						expText = InGameMessageTable.GetPropertyFromLanguage("ShopUI_NotEnoughVipPoint");
						MessageBoxUI.Instance.PushMessageBox(expText);
					}
					
					return;
				}
				
				ConfirmPopup(_activeProductData, priceItemIcon, priceItemCount, buyStr, itemType);
				break;

			default:
				break;
			}
		}
	}

	/// <summary>
	/// The confirmation box gets, by name, the method to run on OK: Send_InApp_Purchase for
	/// real-money products and Send_ShopUI_Purchase for in-game currencies. Both read
	/// _activeProductData.
	/// </summary>
	public void ConfirmPopup(StoreBaseTableData itemData, string priceItemIcon, string priceItemCount, string buyStr, ItemTypeEnum itemType)
	{
		if (itemType == ItemTypeEnum.kCash)
		{
			MessageBoxUI.Instance.PushMessageBox(priceItemIcon, priceItemCount, gameObject, "Send_InApp_Purchase", buyStr, itemType);
		}
		else
		{
	        MessageBoxUI.Instance.PushMessageBox(priceItemIcon, priceItemCount, gameObject, "Send_ShopUI_Purchase", buyStr, itemType);
		}
	}

	/// <summary>
	/// Requests the shop state; the reply runs Recv_Shop_Info, which opens the shop and sets the
	/// top bar.
	/// </summary>
	public void Send_Shop_Info()
	{
		_isUpdate = false;

		CPacket packetSend = new CPacket();
		C2S_ShopUI shopUI = new C2S_ShopUI();
		packetSend.AddBsonPacket(shopUI, PacketType.Shop_Info);
		ClientSocket.Instance.SendPacketWaitRequest(packetSend);
	}
	
	/// <summary>
	/// Stores the reply, replaces null event and cooldown arrays with empty ones, marks the request
	/// done and calls Show, so every shop info reply reopens and rebuilds the shop.
	/// </summary>
	private void Recv_Shop_Info(CPacket packet)
	{
		if (packet != null)
		{
			_prShopUI = packet.GetBsonPacket<S2C_ShopUI>();
			if (_prShopUI != null)
			{
				if (_prShopUI.normal_event == null)
				{
					_prShopUI.normal_event = new Normal_Event[0];
				}

				if (_prShopUI.cooltime_datas == null)
				{
					_prShopUI.cooltime_datas = new ShopCoolTimeData[0];
				}
			}

			_isUpdate = true;
			Show();

			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kShopUI);
		}
	}

	//---- Gem 상점 - 인앱 아이템 구입 시 ----------------------
	public void Send_InApp_Purchase()
	{
		// Starts a real-money purchase of the active product. Setting isVerify to true makes
		// SetDataShopPurchase hand the reply to InAppManager instead of showing rewards.
		CPacket packetSend = new CPacket();
		C2S_ShopUI_Purchase shopUIPurchase = new C2S_ShopUI_Purchase();
		shopUIPurchase.buy_again = false;
		shopUIPurchase.id = _activeProductData.ID;
		shopUIPurchase.isVerify = true;	// 인앱 결제 후 서버에서 영수증 검사를 위해 true!!!
		packetSend.AddBsonPacket(shopUIPurchase, PacketType.Shop_Purchase);
		ClientSocket.Instance.SendPacketWaitRequest(packetSend);
	}

	/// <summary>
	/// Entry point for the OK button, which takes no argument; sends a plain purchase, not a
	/// repurchase.
	/// </summary>
	public void Send_ShopUI_Purchase()
	{
		Send_ShopUI_Purchase(false);
	}
	
	/// <summary>
	/// buyAgain is true only on the -1 repurchase path in OnClickProduct.
	/// </summary>
	public void Send_ShopUI_Purchase(bool buyAgain)
	{
		_isUpdate = false;

		CPacket packetSend = new CPacket();
		C2S_ShopUI_Purchase shopUIPurchase = new C2S_ShopUI_Purchase();
		shopUIPurchase.buy_again = buyAgain;
		shopUIPurchase.id = _activeProductData.ID;
		shopUIPurchase.isVerify = false;	// 인앱 결제가 아니면 false
		packetSend.AddBsonPacket(shopUIPurchase, PacketType.Shop_Purchase);
		ClientSocket.Instance.SendPacketWaitRequest(packetSend);
	}

	/// <summary>
	/// Lets other code buy a given product directly; a null product sends nothing and leaves the
	/// current selection as it is.
	/// </summary>
	public void Send_ShopUI_Purchase(StoreBaseTableData storeData)
	{
		if (storeData != null)
		{
			_activeProductData = storeData;
			
			Send_ShopUI_Purchase(false);
		}
	}

	/// <summary>
	/// Stores the purchase reply, marks the request done and shows its result.
	/// </summary>
	private void Recv_ShopUI_Purchase(CPacket packet)
	{
		if (packet != null)
		{
			_prShopUIPurchase = packet.GetBsonPacket<S2C_ShopUI_Purchase>();

			_isUpdate = true;
			SetDataShopPurchase();
		}
	}

	/// <summary>
	/// Event purchase replies go into the same field as shop purchase replies, so one method
	/// handles both.
	/// </summary>
	private void Recv_ShopUI_EventPurchase(CPacket packet)
	{
		if (packet != null)
		{

			S2C_ShopUI_EventPurchase	buyEventResult = packet.GetBsonPacket<S2C_ShopUI_EventPurchase>();
			_prShopUIPurchase = buyEventResult;
			_isUpdate = true;
			SetDataShopPurchase();
		}
	}

	/// <summary>
	/// Shows the outcome of the last purchase reply, and results of 999 or more appear as an error
	/// carrying the number. On success, a real-money reply for a product ID of 10000 or more is
	/// handed to InAppManager and the method returns. Otherwise the bought items are displayed by
	/// kind, the inventories are refreshed and user info is requested. Each failure code shows its
	/// own message, and kUnique shows none.
	/// </summary>
	public void SetDataShopPurchase()
	{
		if (_prShopUIPurchase != null)
		{
			if (999 <= _prShopUIPurchase.result)
			{
				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), _prShopUIPurchase.result));
				return;
			}

			PurchaseResult result = (PurchaseResult)_prShopUIPurchase.result;
			int buyCount = _prShopUIPurchase.count;
			ShopProduct[] buyItems = _prShopUIPurchase.buy_items;
			
			if (result == PurchaseResult.kSuccess)
			{
				// The reward display runs only when the reported count matches the item array; a
				// count of 0 or a mismatch goes straight to the user info refresh.
				if (0 < buyCount && buyCount == buyItems.Length)
				{
					if (10000 <= _activeProductData.ID && _prShopUIPurchase.isVerify == true)
					{
						InAppManager.Instance.Purchase(_activeProductData.ID);
						return;
					}
					else
					{
						// A single item is displayed by its table_type: 2 for a hero, 3 for an
						// item by its ItemType, 1 for a package and 4 for equipment; other types
						// show nothing.
						if (buyCount == 1)
						{
							int dataId = 0;
							
							int buyProductCount = _activeProductData.Sell_Item_Count;
							
							switch (buyItems[0].table_type)
							{
							case 2: // 2:Hero / 3:Weapon / 4:Armor / 5:Helmet / 6:Boots / 7:Ring / 8:Material / 10:SPECIAL -Item_Type으로 확인
								dataId = buyItems[0].table_id;
								if (0 < dataId)
								{
									HeroTableData property = Table<HeroTableData>.GetProperty(dataId);
									if (property != null && UserInfo.Instance != null)
									{
										// Turning an already active stage off and on again runs
										// its enable logic once more, so the display starts fresh
										// for the new reward.
										if (CommonUI.Instance._stages[0].gameObject.activeSelf)
										{
											CommonUI.Instance._stages[0].gameObject.SetActive(false);
											CommonUI.Instance._stages[0].gameObject.SetActive(true);
										}
										else
										{
											CommonUI.Instance._stages[0].gameObject.SetActive(true);
										}

										DisplayCharacterModel(property.DataCode, property.Title, property.Name, property.Grade, buyItems[0].attribute);								
									}

									if (HeroInven.Instance != null)
									{
										HeroInven.Instance.Send_C2S_Hero_Inven();
									}
								}
								break;
							
							case 3: // 2:Hero / 3:Weapon / 4:Armor / 5:Helmet / 6:Boots / 7:Ring / 8:Material / 10:SPECIAL -Item_Type으로 확인
								dataId = buyItems[0].table_id;
								
								if (0 < dataId)
								{
									ItemTableData property = Table<ItemTableData>.GetProperty(dataId);
									ItemTypeEnum itemType = property.ItemType;
									
									int value = buyItems[0].count;
									
									if (property != null)
									{
										switch (itemType)
										{
										// Speed and shield items get a message box; shields also
										// refresh shop and town info.
										case ItemTypeEnum.kPlunderSpeed:
												MessageBoxUI.Instance.PushMessageBoxForPlunderSpeed(property);
										break;
										case ItemTypeEnum.kAdventureSpeed:
										        MessageBoxUI.Instance.PushMessageBoxForPlunderSpeed(property);
										break;
										case ItemTypeEnum.kShield:				// 방어와 관련된 아이템
												MessageBoxUI.Instance.PushMessageBoxForPlunderSpeed(property);
												Send_Shop_Info();
												TownInfo.Instance.Send_C2S_TownInfo();
										break;
										// Materials hide the slot table and show the item with its
										// count; closing the display calls
										// UnDisplayCharacterModel.
										case ItemTypeEnum.kMateriel:
                                                ((UnityEngine.Component)_slotRoot).gameObject.SetActive(false);

												if (CommonUI.Instance._stages[2].gameObject.activeSelf)
												{
													CommonUI.Instance._stages[2].gameObject.SetActive(false);
													CommonUI.Instance._stages[2].gameObject.SetActive(true);
												}
												else
												{
													CommonUI.Instance._stages[2].gameObject.SetActive(true);
												}					
	
												CommonUI.Instance.DisplayItem(buyItems[0].table_id, buyItems[0].prefix_id, this, "UnDisplayCharacterModel");

												if(CommonUI.Instance._materialItemCount != null)
												{
													if(!CommonUI.Instance._materialItemCount.gameObject.activeSelf)
													{
														CommonUI.Instance._materialItemCount.gameObject.SetActive(true);
													}
												
													CommonUI.Instance._materialItemCount.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_txtShopMaterialItemCountUI"), buyItems[0].count);
												}
											break;
											
										case ItemTypeEnum.kDrawBox:
												MessageBoxUI.Instance.PushMessageBox("DrawBox");
											break;
										}
									}
								}
							break;

							// For packages, a real-money reply goes to InAppManager. Otherwise
							// siege items also request town battle info, and the package is shown
							// by name.
							case 1: // Package (현재는 10만원짜리만 있음)
								ItemTypeEnum itemType1 = Table<ItemTableData>.GetProperty(_activeProductData.Item_ID).ItemType;
								// 월 정기금 결제경우 여기 타면 안됨.
								if(_prShopUIPurchase.isVerify == true) 
								{
									InAppManager.Instance.Purchase(_activeProductData.ID);
								}
								else
								{									
									if(itemType1 == ItemTypeEnum.kSiege)
									{
										TownInfo.Instance.Send_C2S_Town_Battle_Info();
									}

									((UnityEngine.Component)_slotRoot).gameObject.SetActive(false);

									string itemName = _activeProductData.Name;
									CommonUI.Instance.DisplayBox(this,itemName, "UnDisplayCharacterModel");

								}
								
							break;
								
							// Equipment is shown on stage 2 with the count label hidden, and the
							// equipment inventory is requested again.
							case 4: // 2:Hero / 3:Weapon / 4:Armor / 5:Helmet / 6:Boots / 7:Ring / 8:Material / 10:SPECIAL -Item_Type으로 확인
								dataId = buyItems[0].table_id;
								
								if (0 < dataId)
								{
									((UnityEngine.Component)_slotRoot).gameObject.SetActive(false);

									EquipItemTableData	property	=	Table<EquipItemTableData>.GetProperty(dataId);
									ItemTypeEnum	monsterItemTypeEnum	=	property.ItemType;

									if (property != null)
									{
										if (CommonUI.Instance._stages[2].gameObject.activeSelf)
										{
											CommonUI.Instance._stages[2].gameObject.SetActive(false);
											CommonUI.Instance._stages[2].gameObject.SetActive(true);
										}
										else
										{
											CommonUI.Instance._stages[2].gameObject.SetActive(true);
										}
										
										CommonUI.Instance.DisplayItem(dataId, buyItems[0].prefix_id, this, "UnDisplayCharacterModel");
                                        if(CommonUI.Instance._materialItemCount != null && CommonUI.Instance._materialItemCount.gameObject.activeSelf == true){
                                    	     CommonUI.Instance._materialItemCount.gameObject.SetActive(false);
                                        }
									}

                                    if (EquipInven.Instance != null)
                                    {
                                        EquipInven.Instance.Send_C2S_Equip_Inven();
                                    }
								}
							break;
							}
						}
						else if (1 < buyCount)
						{
							// 아이템 종류가 다를 때
							int dataId = 0;
							// Compares neighbouring items. If any two adjacent items differ in
							// table_type, the set counts as mixed: it is shown with
							// DisplayPackageGold10, both inventories are refreshed, and checkKind
							// skips the same-type branch. For types 2, 2, 4, the pair 2 and 4
							// marks the set as mixed.
							int checkKind = 0;

							for (int i = 0; i < buyItems.Length - 1; ++i)
							{
								if (buyItems[i].table_type != buyItems[i + 1].table_type)
								{
									DisplayPackageGold10(buyItems);

									if (HeroInven.Instance != null)
									{
										HeroInven.Instance.Send_C2S_Hero_Inven();
									}
									
									if (EquipInven.Instance != null)
									{
										EquipInven.Instance.Send_C2S_Equip_Inven();
									}
									checkKind = 1;
									break;
								}
							}
							
							if (checkKind != 1)
							{
								// Every item shares one type. Heroes and equipment have displays
								// only for exactly 5 or 10 items; other counts show nothing, but
								// the inventory is still requested.
								switch (buyItems[0].table_type)
								{
								case 2: // 전체가 히어로일 경우(5, 10)
									if (buyCount == 5)
									{
										DisplayPackageHero(buyItems);
									}
									else if (buyCount == 10)
									{
										DisplayPackageHero10(buyItems);
									}

									if (HeroInven.Instance != null)
									{
										HeroInven.Instance.Send_C2S_Hero_Inven();
									}
									break;
									
								case 4: // 장비면서 개수 5, 10일 경우
									if (buyCount == 5)
									{
										DisplayPackageItem(buyItems);
									}
									else if (buyCount == 10)
									{
										DisplayPackageItem10(buyItems);
									}

									if (EquipInven.Instance != null)
									{
										EquipInven.Instance.Send_C2S_Equip_Inven();
									}
									break;
									
								case 1: // Package (현재는 10만원짜리만 있음)
									// 월 정기금 결제경우 여기 타면 안됨.
										if(_prShopUIPurchase.isVerify == true)
										{
											InAppManager.Instance.Purchase(_activeProductData.ID);
										}
									break;
								}
							}
						}
					}
				}
				
				// Runs on every success except when the real-money hand-off for IDs of 10000 or
				// more has already returned.
				if (UserInfo.Instance != null)
				{
					UserInfo.Instance.SendUserInfo();
				}
			}
			else if (result == PurchaseResult.kNotEnoughMoney)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_ShopUI_PurchaseFail_kNotEnoughMoney"));
			}
			else if (result == PurchaseResult.kEventOverDue)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_ShopUI_PurchaseFail_kEventOverDue"));
			}
			else if (result == PurchaseResult.kPurchaseFail)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_ShopUI_PurchaseFail_kPurchaseFail"));
			}
			else if (result == PurchaseResult.kBuyCountOver)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BuyCountOver"));
			}
			else if (result == PurchaseResult.kHeroInvenOver)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("LabelShopHeroInvenOver"));
			}
			else if (result == PurchaseResult.kItemInvenOver)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("LabelShopItemInvenOver"));
			}
			else if (result == PurchaseResult.kUnique)
			{
				// 전대미문펫 -> 구입하셨습니다.
			}
			else if (result == PurchaseResult.kCoolTime)
			{
				// 쿨타임이 남아 있다. -> 구입 할 수 없습니다.
				if (_productRealCoolTime.ContainsKey(GetActiveProduct().ID))
				{
					// The cooldown message uses the _productRealCoolTime entry for the active
					// product; without an entry, a bare error string is shown.
					MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("LimitCoolTime"), GameUtil.GetTimeString(_productRealCoolTime[GetActiveProduct().ID])));
				}
				else
				{
					MessageBoxUI.Instance.PushMessageBox("err");
				}
			}
			else if (result == PurchaseResult.kHacking)
			{
				// 해킹 -> 결제할 수 없는 상품입니다.
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUIInAppResultkHacking"));
			}
			else if (result == PurchaseResult.kMonthLimitTime)
			{
				// 정기 결제는 최대 90일까지만 누적 가능
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUI_Purchase_Result_Month_Limit"));
			}
			else if (result == PurchaseResult.kLevelLimit)
			{
				// kLevelLimit
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_ShopPurchase_Result_11"));
			}
		}
	}

	/// <summary>
	/// Each package display helper hides the slot table and passes this shop and the name
	/// UnDisplayCharacterModel to CommonUI as the close callback.
	/// </summary>
	public void DisplayPackageHero(ShopProduct[] buyItems)
	{
		((UnityEngine.Component)_slotRoot).gameObject.SetActive(false);
		CommonUI.Instance.DisplayPackageHero(this, buyItems, "UnDisplayCharacterModel");
	}

	public void DisplayPackageHero10(ShopProduct[] buyItems)
	{
		((UnityEngine.Component)_slotRoot).gameObject.SetActive(false);
		CommonUI.Instance.DisplayPackageHero10(this, buyItems, "UnDisplayCharacterModel");
	}
	
	public void DisplayPackageItem(ShopProduct[] buyItems)
	{
		((UnityEngine.Component)_slotRoot).gameObject.SetActive(false);
		CommonUI.Instance.DisplayPackageItem(this, buyItems, "UnDisplayCharacterModel");
	}
	
	public void DisplayPackageItem10(ShopProduct[] buyItems)
	{
		((UnityEngine.Component)_slotRoot).gameObject.SetActive(false);
		CommonUI.Instance.DisplayPackageItem10(this, buyItems, "UnDisplayCharacterModel");
	}
	
	public void DisplayPackageGold10(ShopProduct[] buyItems)
	{
		((UnityEngine.Component)_slotRoot).gameObject.SetActive(false);
		CommonUI.Instance.DisplayPackageGold10(this, buyItems, "UnDisplayCharacterModel");
	}

	/// <summary>
	/// Does nothing without CommonUI. Otherwise it hides the slot table, shows the hero model with
	/// UnDisplayCharacterModel as the close callback, and turns off the light.
	/// </summary>
	public void DisplayCharacterModel(string dataCode, string title, string name, int grade, int attribute = 0)
	{
		if (CommonUI.Instance != null)
		{
			((UnityEngine.Component)_slotRoot).gameObject.SetActive(false);
			
			CommonUI.Instance.DisplayCharacterModel(dataCode, title, name, grade, this, "UnDisplayCharacterModel", attribute, 100.0f);
			CommonUI.Instance.TurnOffLight();
		}
	}
	
	/// <summary>
	/// Close callback for every result display. It hides CommonUI, shows the slot table again and
	/// requests shop info, whose reply rebuilds the slots. When the last reply carried a positive
	/// cool_time, it records that value for the active product, replacing any older entry.
	/// </summary>
	public void UnDisplayCharacterModel()
	{
		CommonUI.Instance.Hide();

		((UnityEngine.Component)_slotRoot).gameObject.SetActive(true);

		Send_Shop_Info();

		if (_prShopUIPurchase != null && 0 < _prShopUIPurchase.cool_time)
		{
			if(_buyCoolTimeItem.ContainsKey(GetActiveProduct().ID))
			{
				_buyCoolTimeItem.Remove(GetActiveProduct().ID);
				_buyCoolTimeItem.Add(GetActiveProduct().ID, _prShopUIPurchase.cool_time);
			}
			else
			{
				_buyCoolTimeItem.Add(GetActiveProduct().ID, _prShopUIPurchase.cool_time);
			}
		}
	}
	
	public StoreBaseTableData GetActiveProduct()
	{
		return _activeProductData;
	}

	/// <summary>
	/// Title for the top bar: the active product's name, or the localized shop title when there is
	/// no product or its name is empty.
	/// </summary>
	public string GetActiveTopInfo()
	{
		string topInfo = InGameMessageTable.GetPropertyFromLanguage("Shop");

		if (_activeProductData != null && !string.IsNullOrEmpty(_activeProductData.Name))
		{
			topInfo = _activeProductData.Name;
		}
		
		return topInfo;
	}

	//--------------------------------------------
	public void OnClickTopGoldButton()
	{
		// Opens the shop through the main lobby and makes sure this object is active, since Unity
		// cannot start a coroutine on an inactive object. It then restarts the tab wait for the
		// gold tab.
		MainLobbyUI.Instance.OnClickShopButton();
		
		if (gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}
		
		// A by-name StopCoroutine matches coroutines started by name, as WaitOnClickTab is, so a
		// wait still pending for another tab is cancelled.
		StopCoroutine("WaitOnClickTab");
		StartCoroutine("WaitOnClickTab", LocalState.kGold);
	}
	
	public void OnClickTopJewelButton()
	{
		MainLobbyUI.Instance.OnClickShopButton();
		
		if (gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}

		StopCoroutine("WaitOnClickTab");
		StartCoroutine("WaitOnClickTab", LocalState.kGem);
	}
	
	public void OnClickTopKeyButton()
	{
		MainLobbyUI.Instance.OnClickShopButton();
		
		if (gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}

		StopCoroutine("WaitOnClickTab");
		StartCoroutine("WaitOnClickTab", LocalState.kKey);
	}
	
	public void OnClickTopVipButton()
	{
	}
	
	/// <summary>
	/// Targets named by the shortage boxes in OnClickProduct; each opens the matching tab.
	/// </summary>
	public void BuyGold()
	{
		OnClickTopGoldButton();
	}
	
	public void BuyGem()
	{
		OnClickTopJewelButton();
	}
	
	public void BuyKey()
	{
		OnClickTopKeyButton();
	}
	
	public void BuyEventShop()
	{
	}
	
	/// <summary>
	/// Polls every 0.1 s until _isUpdate is true, that is until the pending reply has been handled.
	/// It then closes any open result display, shows the slot table, clears _isFirstShow and checks
	/// the toggle of the requested tab. Gold (12) checks toggle 2, gem (11) toggle 1 and key (13)
	/// toggle 3; any other state only closes and shows.
	/// </summary>
	IEnumerator WaitOnClickTab(LocalState tabState)
	{
		while (true)
		{
			if (!_isUpdate)
			{
				yield return new WaitForSeconds(0.1f);
			}
			else
			{
				break;
			}
		}

		if (CommonUI.Instance != null && CommonUI.Instance.gameObject.activeSelf)
		{
			CommonUI.Instance.OnClickCloseButton();
		}

        if (_slotRoot != null && !((UnityEngine.Component)_slotRoot).gameObject.activeSelf)
		{
            ((UnityEngine.Component)_slotRoot).gameObject.SetActive(true);
		}
		_isFirstShow = false;
		switch (tabState)
		{
		case LocalState.kGold:
			_toggles[(int)tabState - 10].value = true;
			break;

		case LocalState.kGem:
			_toggles[(int)tabState - 10].value = true;
			break;

		case LocalState.kKey:
			_toggles[(int)tabState - 10].value = true;
			break;
		}
	}

	/// <summary>
	/// Friend chosen as the gift recipient; Send_ShopUI_Present reads it.
	/// </summary>
	private FriendInfo sendFriendInfo;
	
	// ShopUIPresentPanel.cs
	public void OnClickSendPresent(FriendInfo friendInfo)
	{
		// Hides the picker, then stores the friend and sets InAppManager's recipient, and asks for
		// confirmation; OK runs ShopUI_Present_InApp. A null friend ends the call after the panel
		// is hidden.
		ShopUIPresentPanel.Instance.Hide();
		
		StoreBaseTableData itemData = ShopUI.Instance.GetActiveProduct();

		if (friendInfo != null)
		{
			sendFriendInfo = friendInfo;
			InAppManager.Instance.toUserId = friendInfo.user_uid;
		}
		else
		{
			return;
		}
		
		if (itemData != null)
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUISendPresent"), friendInfo.nickname, itemData.name), gameObject, "ShopUI_Present_InApp", InGameMessageTable.GetPropertyFromLanguage("CommonUI_OK_Button2"));
		}
	}

	public void OnClickSearchFriend()
	{
		Send_ShopUI_FriendFind();
	}

	/// <summary>
	/// Fixed jewel counts for gift product IDs, for example 3009 gives 90; any other ID gives 0.
	/// </summary>
	public int getJewelCount(int productId)
	{
		switch (productId)
		{
		case 3007: return 27;
		case 3008: return 45;
		case 3009: return 90;
		case 3010: return 300;
		case 3011: return 520;
		case 3012: return 1100;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Starts the real-money purchase of the active product; OnClickSendPresent must already have
	/// set the recipient in InAppManager.
	/// </summary>
	public void ShopUI_Present_InApp()
	{
		//선물은 to_userid 가 필요하기 때문에 인앱 결제 호출 시 다음과 같은 명령어만 쓸 수 있음 ***
		InAppManager.Instance.Purchase(_activeProductData.ID);
	}

	/// <summary>
	/// Sends the gift to the stored friend with the jewel count for the active product. Without a
	/// stored friend nothing is sent and _isUpdate stays false, so a pending WaitOnClickTab keeps
	/// waiting.
	/// </summary>
	public void Send_ShopUI_Present()
	{
		_isUpdate = false;
		
		if (sendFriendInfo != null)
		{
			CPacket packetSend = new CPacket();
			C2S_ShopUI_Present shopUIPresent = new C2S_ShopUI_Present();
			shopUIPresent.to_user_uid = sendFriendInfo.user_uid;
			shopUIPresent.jewel_count = getJewelCount(_activeProductData.ID);
			packetSend.AddBsonPacket(shopUIPresent, PacketType.Shop_Present);
			ClientSocket.Instance.SendPacketWaitRequest(packetSend);
		}
	}

	/// <summary>
	/// Shows a message for success, friend not found or unknown error; other result codes show
	/// nothing.
	/// </summary>
	public void Recv_ShopUI_Present(CPacket packet)
	{
		if (packet != null)
		{
			_prShopUIPresent = packet.GetBsonPacket<S2C_ShopUI_Present>();
			
			_isUpdate = true;

			switch ((ShopUI_Present_Result)_prShopUIPresent.result)
			{
			case ShopUI_Present_Result.kSuccess:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUI_Present_Result_kSuccess"));
				break;
				
			case ShopUI_Present_Result.kNotFoundFriend:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUI_Present_Result_kNotFoundFriend"));
				break;
				
			case ShopUI_Present_Result.kUnkownErr:
				MessageBoxUI.Instance.PushMessageBox("Unknown Server Err");
				break;
			}
		}
	}

	/// <summary>
	/// An empty search box, or one still holding the placeholder text, closes the panel and shows a
	/// message. Otherwise the typed nickname is sent as a friend search.
	/// </summary>
	public void Send_ShopUI_FriendFind()
	{
		if (string.IsNullOrEmpty(ShopUIPresentPanel.Instance._inputField.GetComponentInChildren<UILabel>().text) ||
		    ShopUIPresentPanel.Instance._inputField.GetComponentInChildren<UILabel>().text == InGameMessageTable.GetPropertyFromLanguage("ShopUiSearchText"))
		{
			ShopUIPresentPanel.Instance.Hide();
			MessageBoxUI.Instance.PushMessageBox("ShopUISearchFail");
			
			return;
		}
		
		_isUpdate = false;
		
		CPacket packetSend = new CPacket();
		C2S_FriendFind friendfind = new C2S_FriendFind();
		friendfind.nickname = ShopUIPresentPanel.Instance._inputField.GetComponentInChildren<UILabel>().text;
		packetSend.AddBsonPacket(friendfind, PacketType.Friend_Find);
		ClientSocket.Instance.SendPacketWaitRequest(packetSend);
	}

	/// <summary>
	/// A found friend, including one who is already a friend, goes straight to the gift
	/// confirmation through OnClickSendPresent.
	/// </summary>
	public void Recv_ShopUI_FriendFind(CPacket packet)
	{
		if (packet != null)
		{
			ShopUIPresentPanel.Instance.Hide();

			_prShopUISearchFriend = packet.GetBsonPacket<S2C_FriendFind>();

			_isUpdate = true;

			switch ((FriendFindResult)_prShopUISearchFriend.result)
			{
			case FriendFindResult.kSuccess:
			case FriendFindResult.kAlreadyFriend:
				OnClickSendPresent(_prShopUISearchFriend.friend_data);
				break;
				
			case FriendFindResult.kNotFound:
				MessageBoxUI.Instance.PushMessageBox("ShopUISearchFail");
				break;
				
			case FriendFindResult.kUnKnownErr:
				MessageBoxUI.Instance.PushMessageBox("Unknown Server Err");
				break;
			}
		}
	}
	
	public void UpdateTopInfo()
	{
	    UpdateGemLabel();
	    UpdateGoldLabel();
	    UpdatePointLabel();
	}
		
	/// <summary>
	/// Gem counts above 100000 are shown in whole thousands, truncated: 123456 shows as 123K, while
	/// 100000 itself shows as 100,000.
	/// </summary>
	public void UpdateGemLabel()
	{
		if (UserInfo.Instance.UserInfoData.gem > 100000)
		{
			_lblGemCount.text = string.Format("{0}K", UserInfo.Instance.UserInfoData.gem / 1000);
		}
		else
		{
			_lblGemCount.text = UserInfo.Instance.UserInfoData.gem.ToString("N0");
		}
	}
	
	public void UpdateGoldLabel()
	{
		_lblGoldCount.text = UserInfo.Instance.UserInfoData.gold.ToString("N0");
	}
	
	public void UpdatePointLabel()
	{
		_lblPointCount.text = string.Format("{0}", UserInfo.Instance.UserInfoData.friendship_point.ToString("N0"));
	}
	
	private void IsOpenEventShop()
	{
	}
	
	/// <summary>
	/// Scans the item inventory for the two package items and resets both flags first; if several
	/// items share an id, the last one found is kept.
	/// </summary>
	public void CheckMonthPackage()
	{
		_isBuyMonthPackage = false;
		_tempMonthPackageItem = null;
		_isBuyMonthPackage2 = false;
		_tempMonthPackageItem2 = null;
		for (int i = 0; i < ItemInven.Instance.ItemInvenData.item.Length; ++i)
		{
			if (ItemInven.Instance.ItemInvenData.item[i].item_table_id == 8801)
			{
				_isBuyMonthPackage = true;
				_tempMonthPackageItem = ItemInven.Instance.ItemInvenData.item[i];
			}
			else if (ItemInven.Instance.ItemInvenData.item[i].item_table_id == 8802)
			{
				_isBuyMonthPackage2 = true;
				_tempMonthPackageItem2 = ItemInven.Instance.ItemInvenData.item[i];
			}
		}
	}
	
	/// <summary>
	/// Returns whether a month package may be bought. It is true for other products, when the
	/// matching package item is not owned, or when that item's expire_time, read as seconds, comes
	/// to 3 days or less. For example, 300000 s is 3 days and 11 hours, so Days is 3 and the result
	/// is true; 345600 s is 4 days and gives false.
	/// </summary>
	public bool PrcMonthPackageBuy()
	{		
		if (_activeProductData.ID == 3101)
		{
			if (_tempMonthPackageItem != null)
			{
				TimeSpan endTime = new TimeSpan();
				
				endTime = TimeSpan.FromSeconds((int)_tempMonthPackageItem.expire_time);
				
				if (endTime.Days <= 3)
				{
					return true;
				}
				
				return false;
			}
			else
			{
				return true;
			}
		}
		else if (_activeProductData.ID == 3102)
		{
			if (_tempMonthPackageItem2 != null)
			{
				TimeSpan endTime = new TimeSpan();
				
				endTime = TimeSpan.FromSeconds((int)_tempMonthPackageItem2.expire_time);
				
				if (endTime.Days <= 3)
				{
					return true;
				}
				
				return false;
			}
			else
			{
				return true;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Shows the top info button and the top bar when they are hidden; ShopTopInfoOff hides both.
	/// </summary>
	public void ShopTopInfoOn()
	{
		if (_btnTopInfo != null)
		{
			if(!_btnTopInfo.gameObject.activeSelf)
				_btnTopInfo.gameObject.SetActive(true);
		}

		if (TopInfoUI.Instance != null)
		{
			if(!TopInfoUI.Instance.gameObject.activeSelf)
				TopInfoUI.Instance.Show();
		}
	}
	
	public void ShopTopInfoOff()
	{
		if (_btnTopInfo != null)
		{
			if(_btnTopInfo.gameObject.activeSelf == true){
				_btnTopInfo.gameObject.SetActive(false);
			}
		}
		
		if (TopInfoUI.Instance != null)
		{
			if(TopInfoUI.Instance.gameObject.activeSelf == true){
				TopInfoUI.Instance.gameObject.SetActive(false);
			}
		}
	}	
}
