/*
 * Runs the adventure lobby screen: it fills each area panel from the area table and the user's
 * per-area progress, totals the user's stars across all areas, and shows progress toward the next
 * accumulated-star reward, with a scrollable list of every such reward. Show refreshes all of
 * this, while OnEnable refreshes only the area panels and the play flag. Claiming a reward sends
 * the next reward id to the server. The handler registered in Start then fills and opens a popup,
 * raises the local claimed counter and rebuilds the totals and list. Other handlers route to the
 * stage panel, hero management (after three inventory requests finish in turn), shop, challenge
 * tower and boss raid screens, and other screens reach this one through the static Instance.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class QuestLobbyUI : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake; any later copy destroys its own GameObject, so Instance keeps
	/// pointing at the first lobby.
	/// </summary>
	public static QuestLobbyUI Instance = null;

	public GameObject _uiObj;
	public QuestStagePanel _questStagePanel;

	public GameObject _shardPanel;

	public UILabel static_label_accumulate_reward;
	public UILabel label_accumulate_reward;
	public UISprite _accumulate_item_icon;

	[System.Serializable]
	public class AreaInfo{		
		public UILabel label_star_count;

		public UILabel label_area_name;
		public UILabel label_area_level;
		public UISprite sprite_area_lock;

		public GameObject obj_name_bg;
		public UILabel label_area_lock;

		public GameObject obj_event;
	}

	public UISprite[] sprite_flag;

	/// <summary>
	/// Copied from the user's clear index each time SetLastPlayIndex records a played index.
	/// </summary>
	public int SaveClearIndex = 0;

	/// <summary>
	/// Indexed from 0 per area, while the area table is looked up with areaIdx + 1; SetAreaInfoData
	/// indexes this array and adv_area_info with the same 0-based index.
	/// </summary>
	public QuestLobbyUI.AreaInfo[]	_area_info;

	/// <summary>
	/// Lets Show run Localization only on its first call after Start.
	/// </summary>
	private bool _isFirstShow = true;
	/// <summary>
	/// -1 means no recorded play, and then SetPlayAreaFlag leaves every flag hidden.
	/// </summary>
	private int _lastPlayIndex = -1;

	public int LastPlayIndex{
		get{
			return _lastPlayIndex;
		}
	}

	public GameObject _accumulate_Obj;
	public GameObject _accumulateList_Obj;
	public UITable _accumulate_Table;

	public UILabel _accumulate_Tabel_Title;
	public UILabel _accumulate_star_count;
	public GameObject _accumulate_effect;
	/// <summary>
	/// Sum of getMyStarCount over all areas, recomputed from zero on every SetTotalClearReward
	/// call.
	/// </summary>
	private int		getTotalMyStarCount;
	public int GetQuestMyStarCount{
		get{
			return getTotalMyStarCount;
		}
	}
	/// <summary>
	/// Star threshold of the next unclaimed reward. When no next reward row exists it is not
	/// reassigned and keeps its previous value.
	/// </summary>
	private int		getMaxStarCount;
	public int GetQuestMaxStarCount{
		get{
			return getMaxStarCount;
		}
	}

	public GameObject _starReward_Popup;
	public UISprite		_starReward_popup_icon;
	public UILabel		_staticlabel_popup_title;
	public UILabel		_staticlabel_OK;
	public UILabel		_label_popup_mail;

	/// <summary>
	/// Table row for reward id (claimed count + 1), read by the list icon and the claim popup. It
	/// is null once no further row exists.
	/// </summary>
	AdvClearPointRewardTableData adv_rewarData;

	public UIDraggableCamera _scrollRewardCamera;

	/// <summary>
	/// The values 0 to 3 line up with the raw result codes compared in Recv_S2C_Adv_Star_Reward.
	/// </summary>
	public enum StarResultType{
		Success = 0,
		AlreadyReward,
		NotEnoughStar,

		NotFoundInfo
	}
	/// <summary>
	/// Cast from the reward row's RewardType to choose the icon atlas and the table that supplies
	/// the sprite name; any other value gets the item atlas and an empty sprite name.
	/// </summary>
	public enum StarRewardType{
		HERO = 2,
		EQUIP_ITEM = 4,
		ITEM = 3
	}


	// team manage return idx
	public int _returnTeamManageIdx;

	public GameObject	_challengeLock;
	public GameObject	_challegneOpen;

	public UILabel		_label_ChallegneLock;
	public UILabel		_label_ChallengeOpen;
	public UILabel		_label_openLevel;

	/// <summary>
	/// Keeps a single lobby: the first instance claims Instance, and any later one removes its
	/// whole GameObject.
	/// </summary>
	void Awake(){
		if(Instance == null){
			Instance = this;
		}else{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Resets per-session state and registers the reward response handler, which depends on
	/// adv_rewarData already being set by SetTotalClearReward.
	/// </summary>
	void Start() {
		_returnTeamManageIdx = 0;
		_uiObj.SetActive(true);
		_isFirstShow = true;
		_lastPlayIndex = -1;

		PacketManager.Instance.AddPacket(PacketType.Adv_Star_Reward, Recv_S2C_Adv_Star_Reward);
	}

	/// <summary>
	/// Fills the fixed texts from the message table. Both challenge labels get the same title, and
	/// the open-level label joins the account-level text, the ChallengeOpenLevel value and the
	/// release text with single spaces.
	/// </summary>
	void Localization() {
		if(null != static_label_accumulate_reward) static_label_accumulate_reward.text = InGameMessageTable.GetPropertyFromLanguage("static_label_accumulate_reward");

		_staticlabel_popup_title.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxTitle");
		_staticlabel_OK.text = InGameMessageTable.GetPropertyFromLanguage("HeroTransLevel_txtOK");
		_accumulate_Tabel_Title.text =InGameMessageTable.GetPropertyFromLanguage("Txt_Accumulate_Table_title");

		_label_ChallengeOpen.text = InGameMessageTable.GetPropertyFromLanguage("ChallengeTowerTitle");
		_label_ChallegneLock.text = InGameMessageTable.GetPropertyFromLanguage("ChallengeTowerTitle");
		_label_openLevel.text = string.Format("{0} {1} {2}", InGameMessageTable.GetPropertyFromLanguage("AccountLevel"),
		                                      Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note,
		                                      InGameMessageTable.GetPropertyFromLanguage("Release"));
	}

	/// <summary>
	/// Runs on every activation. It repaints the area panels and play flag and hides the stage
	/// panel; Show may reopen that panel afterwards when _returnTeamManageIdx is positive.
	/// </summary>
	void OnEnable() {
		// The loop count comes from the area table, so _area_info and the user's adv_area_info
		// need at least as many entries.
		for(int i = 0; i < Table<AdvAreaInfoTableData>.DataList.Length; i++) {
			SetAreaInfoData(i);
		}
		SetPlayAreaFlag();
		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.Hide();
		}
	}

	/// <summary>
	/// The order matters: totals must be computed before CheckAccumulateGetEffect compares them.
	/// The list and popup are collapsed so each Show starts from the plain lobby view.
	/// </summary>
	public void Show() {
		if(_isFirstShow) {
			Localization();
			_isFirstShow = false;
		}
		NGUITools.SetActive(gameObject, true);

		for(int i = 0; i < Table<AdvAreaInfoTableData>.DataList.Length; i++) {
			SetAreaInfoData(i);
		}
		SetTotalClearReward();
		if(_shardPanel.activeSelf) {
			_shardPanel.SetActive(false);
		}

		_accumulateList_Obj.SetActive(false);

		CloseStarRewardPopup();

		CheckAccumulateGetEffect();
		
		if(StageDataPanel.Instance != null && StageDataPanel.Instance.gameObject != null)
		{
			// After returning from team management, this reopens the stage panel on its current
			// AreaIndex at stage 0.
			if(Instance._returnTeamManageIdx > 0)
			{
				StageDataPanel.Instance.Show(StageDataPanel.Instance.AreaIndex, 0);
			}
		}
		//////////// challenge tower
		if(UserInfo.Instance.UserInfoData.accountInfo.level >= Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note)
		{
			// Exactly one of the open and lock objects stays active, depending on whether the
			// account level has reached the ChallengeOpenLevel global value.
			_challegneOpen.SetActive(true);
			_challengeLock.SetActive(false);
		}
		else
		{
			_challegneOpen.SetActive(false);
			_challengeLock.SetActive(true);
		}

        if (BigSizeEventPopupUI.Instance != null)
        {
            // Requests event popups for the adventure map place on every Show.
            BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kAdvMap);
        }
	}

	/// <summary>
	/// Returns to the no-play state, so the next SetPlayAreaFlag shows no flag.
	/// </summary>
	public void ClearPlayIdx() {
		_lastPlayIndex = -1;
	}

	public void NextAdvPlayShow() {
		gameObject.SetActive(true);
		NextAdvPlay();
	}

	public void Hide() {
		NGUITools.SetActive(gameObject, false);
		if(_shardPanel.gameObject.activeSelf) {
			_shardPanel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The stored value is later used directly as an index into sprite_flag by SetPlayAreaFlag.
	/// </summary>
	public void SetLastPlayIndex(int advIdx) {
		_lastPlayIndex = advIdx;
		SaveClearIndex = UserInfo.Instance.UserInfoData.adv_clear_index;
	}

	/// <summary>
	/// Chooses the stage page from playIdx when it is not past the clear index + 1 and has a table
	/// row; otherwise from the clear index. Example: with clear index 10025 and playIdx 10023,
	/// 10026 &gt;= 10023 holds, so the page is (10023 - 10001) / 10 = 2. With playIdx -1 the page
	/// is (10025 - 10000) / 10 = 2.
	/// </summary>
	private void SetQuestStage(int playIdx) {
		if(UserInfo.Instance.UserInfoData.adv_clear_index + 1 >= playIdx
		   && Table<AdvStageTableData>.GetProperty(playIdx) != null
		   && playIdx != -1)
		{
			_questStagePanel.SetStage((playIdx - 10001) / 10);
		}else{
			_questStagePanel.SetStage((UserInfo.Instance.UserInfoData.adv_clear_index - 10000) / 10);
		}
		// Called after SetStage so the background jumps straight to the chosen page.
		_questStagePanel.MoveBGImmediate();
	}

	/// <summary>
	/// Reopens the stage panel at the current quest's area and stage; it does nothing when the
	/// current quest id has no table row.
	/// </summary>
	public void AdvReplay() {
		AdvStageTableData advData = Table<AdvStageTableData>.GetProperty(QuestManager.Instance._currentQuestIdx);
		if(advData != null) {
			FromAdventure(advData.DifficultyGrade, advData.AreaType, advData.StageNum);
		}
	}

	/// <summary>
	/// Follows the current stage's NextStage link, and does nothing if either table lookup returns
	/// null.
	/// </summary>
	public void NextAdvPlay() {
		AdvStageTableData advData = Table<AdvStageTableData>.GetProperty(QuestManager.Instance._currentQuestIdx);
		if(advData != null) {			
			advData = Table<AdvStageTableData>.GetProperty(advData.NextStage);
		}
		if(advData != null) {
			FromAdventure(advData.DifficultyGrade, advData.AreaType, advData.StageNum);
		}	
	}

	public void PrevAdvPlay() {
		int prevAdvStageId = AdvStageTable.GetBeforeStageID(QuestManager.Instance._currentQuestIdx);
		// Only ids above zero count as a previous stage; anything else leaves the panel alone.
		if(prevAdvStageId > 0){
			AdvStageTableData advData = Table<AdvStageTableData>.GetProperty(prevAdvStageId);
			if(advData != null) {		
				FromAdventure(advData.DifficultyGrade, advData.AreaType, advData.StageNum);
			}
		}
	}

	/// <summary>
	/// Hides every flag first, so at most one flag shows, the one at LastPlayIndex, which must then
	/// be a valid index into sprite_flag.
	/// </summary>
	public void SetPlayAreaFlag() {
		for(int i = 0; i < sprite_flag.Length; i++) {
			if(sprite_flag[i] != null) {
				sprite_flag[i].gameObject.SetActive(false);
			}
		}

		if(LastPlayIndex != -1) {
			if(sprite_flag[LastPlayIndex] != null)
				sprite_flag[LastPlayIndex].gameObject.SetActive(true);
		}
	}

	public void SetAreaInfoData(int areaIdx) {
		int totalStarCount = 0;

		if(_area_info[areaIdx] != null) {
			// The name and lock labels get the same "number.name" text, for example "1.<area
			// name>" for areaIdx 0.
			_area_info[areaIdx].label_area_name.text = 
				string.Format("{0}.{1}", areaIdx + 1, Table<AdvAreaInfoTableData>.GetProperty(areaIdx + 1).Name);
			_area_info[areaIdx].label_area_lock.text = 
				string.Format("{0}.{1}", areaIdx + 1, Table<AdvAreaInfoTableData>.GetProperty(areaIdx + 1).Name);
			AdvAreaInfo info = UserInfo.Instance.UserInfoData.adv_area_info[areaIdx];
			// An unknown level value shows the normal text and color, the same as kNormal.
			switch((AdvStageLevel)info.areaLevel) {
			case AdvStageLevel.kNormal:
				_area_info[areaIdx].label_area_level.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_normal");
				_area_info[areaIdx].label_area_level.color = new Color32(168, 218, 46, 255);
				break;
			case AdvStageLevel.kHard:
				_area_info[areaIdx].label_area_level.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_hard");
				_area_info[areaIdx].label_area_level.color = new Color32(255, 185, 0, 255);
				break;
			case AdvStageLevel.kHell:
				_area_info[areaIdx].label_area_level.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_hell");
				_area_info[areaIdx].label_area_level.color = new Color32(218, 16, 74, 255);			
				break;
			default:
				_area_info[areaIdx].label_area_level.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_normal");
				_area_info[areaIdx].label_area_level.color = new Color32(168, 218, 46, 255);
				break;
			}

			_area_info[areaIdx].obj_name_bg.SetActive(true);

			// An open area shows the lock sprite and name background and hides the lock label; a
			// closed area does the reverse, overriding the unconditional activation just above.
			if(info.isOpen) {
				_area_info[areaIdx].sprite_area_lock.gameObject.SetActive(true);
				_area_info[areaIdx].obj_name_bg.SetActive(true);
				_area_info[areaIdx].label_area_lock.gameObject.SetActive(false);
			}else {
				_area_info[areaIdx].sprite_area_lock.gameObject.SetActive(false);
				_area_info[areaIdx].obj_name_bg.SetActive(false);
				_area_info[areaIdx].label_area_lock.gameObject.SetActive(true);
			}

			// The total depends on the area's current level, so the label reads owned against that
			// level's maximum, for example "12/30".
			totalStarCount = AdvStageTable.GetStarTotalCountByLevel(areaIdx + 1, info.areaLevel);
			_area_info[areaIdx].label_star_count.text = string.Format("{0}/{1}", info.getMyStarCount, totalStarCount);

			// Hidden by default. It is shown when any stage with a positive gold-up rate lies in
			// this area at a difficulty no higher than the area's level, and the first match ends
			// the search.
			_area_info[areaIdx].obj_event.SetActive(false);
			if(UserInfo.Instance.IsActiveEvent(EventID.kAdventureGold)) {
				if(UserInfo.Instance._eventList.adv_gold_up_rate != null) {
					foreach(int stageID in UserInfo.Instance._eventList.adv_gold_up_rate.Keys) {
						if(UserInfo.Instance._eventList.adv_gold_up_rate[stageID] > 0) {
							AdvStageTableData advIdx = Table<AdvStageTableData>.GetProperty(stageID);
							if(advIdx != null && advIdx.AreaType == areaIdx+1 && advIdx.DifficultyGrade <= info.areaLevel) {
								_area_info[areaIdx].obj_event.SetActive(true);
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the next reward icon and rebuilds the reward list. SetTotalClearReward calls it only
	/// after finding adv_rewarData, so the icon block runs on that path.
	/// </summary>
	void SetStarReward() {
		if(adv_rewarData != null) {
			string spriteName = string.Empty;
			switch ((StarRewardType)adv_rewarData.RewardType) {
			case StarRewardType.HERO:
				_accumulate_item_icon.atlas = LinkObjects.Instance.HeroAtlas;
				HeroTableData heroTableData = Table<HeroTableData>.GetProperty(adv_rewarData.RewardID);
				if (heroTableData != null){
					spriteName = heroTableData.IconID;
				}
				break;
			case StarRewardType.EQUIP_ITEM:
				_accumulate_item_icon.atlas = LinkObjects.Instance.ItemAtlas;
				EquipItemTableData equipData = Table<EquipItemTableData>.GetProperty(adv_rewarData.RewardID);
				if(equipData != null){
					spriteName = equipData.Icon_Name;
				}
				break;
			case StarRewardType.ITEM:
				_accumulate_item_icon.atlas = LinkObjects.Instance.ItemAtlas;
				ItemTableData itemData = Table<ItemTableData>.GetProperty(adv_rewarData.RewardID);
				if(itemData != null){
					spriteName = itemData.IconID;
				}
				break;
			default:
				_accumulate_item_icon.atlas = LinkObjects.Instance.ItemAtlas;
				break;
			}
			_accumulate_item_icon.spriteName = spriteName;
		}

		// 스타보상리스트 만들기
		AdvClearPointRewardTableData[] advReward = Table<AdvClearPointRewardTableData>.DataList;
		if(advReward != null) {
			// Unity's Destroy removes objects at the end of the frame, so childCount stays fixed
			// during this loop and every index stays valid.
			if(_accumulate_Table.transform.childCount > 0) {
				for(int i=0; i < _accumulate_Table.transform.childCount; i++){
					if(_accumulate_Table.transform.GetChild(i).gameObject != null)	Destroy(_accumulate_Table.transform.GetChild(i).gameObject);
				}
			}

			GameObject obj = LinkObjects.Instance.AdvStarReward;
			// adv_star_reward counts claimed rewards, so rows with an ID up to it count as
			// claimed. For example, a count of 3 puts IDs 1 to 3 in the claimed list and 4 and up
			// in the waiting list.
			int myAdvReward = UserInfo.Instance.UserInfoData.adv_star_reward;

			List<AdvClearPointRewardTableData> rewardList_Pass = new List<AdvClearPointRewardTableData>();
			List<AdvClearPointRewardTableData> rewardList_Wait = new List<AdvClearPointRewardTableData>();

			for(int i=0; i < advReward.Length; i++){
				if(advReward[i].ID <= myAdvReward){
					rewardList_Pass.Add(advReward[i]);
				}else{
					rewardList_Wait.Add(advReward[i]);
				}
			}

			// Waiting rewards are added as children before claimed ones, each group in table
			// order, and are marked with false where claimed ones get true.
			for(int i=0; i < rewardList_Wait.Count; i++){
				GameObject rewardObj = NGUITools.AddChild(_accumulate_Table.gameObject, obj);
				if(rewardObj != null){
					rewardObj.GetComponent<AccumulateRewarItem>().SetRewarItem(rewardList_Wait[i],false);
					// Wiring each row to the reward camera lets drags on a row scroll the list.
					rewardObj.GetComponent<UIDragCamera>().draggableCamera = _scrollRewardCamera;
				}
			}
			for(int i=0; i < rewardList_Pass.Count; i++){
				GameObject rewardObj = NGUITools.AddChild(_accumulate_Table.gameObject, obj);
				if(rewardObj != null){
					rewardObj.GetComponent<AccumulateRewarItem>().SetRewarItem(rewardList_Pass[i],true);
					rewardObj.GetComponent<UIDragCamera>().draggableCamera = _scrollRewardCamera;
				}
			}
			
			// Asks the table to lay out the newly added rows.
			_accumulate_Table.repositionNow = true;

			rewardList_Pass = null;
			rewardList_Wait = null;
		}
		advReward = null;
		
		// Points the viewport at the first camera named "UI Camera1"; if none matches, the source
		// camera stays as it was.
		if( _scrollRewardCamera != null){
			UIViewport view = _scrollRewardCamera.GetComponent<UIViewport>();
			if(view != null){
				for(var i=0; i < Camera.allCamerasCount;i++){
					if(Camera.allCameras[i].name == "UI Camera1"){
						view.sourceCamera = Camera.allCameras[i];
						break;
					}
				}
			}
		}
	}

	public void SetTotalClearReward() {
		// 총 보유한 스타 개수 계산
		getTotalMyStarCount = 0;
		for(int i=0; i < UserInfo.Instance.UserInfoData.adv_area_info.Length; i++){
			getTotalMyStarCount += UserInfo.Instance.UserInfoData.adv_area_info[i].getMyStarCount;
		}

		// 다음 보상 정보 가져오기
		int nextStarReward = UserInfo.Instance.UserInfoData.adv_star_reward + 1;
		
		adv_rewarData = Table<AdvClearPointRewardTableData>.GetProperty(nextStarReward);
		if(adv_rewarData != null){
			// Both labels show owned against needed, for example "45 / 50".
			_accumulate_Obj.SetActive(true);
			getMaxStarCount = adv_rewarData.ConditionAccrueClearPoint;
			if(null != label_accumulate_reward)	{
				label_accumulate_reward.text = string.Format("{0} / {1}", 
				                                             getTotalMyStarCount, 
				                                             getMaxStarCount);
			}
			if(_accumulate_star_count != null){
				_accumulate_star_count.text = string.Format("{0} / {1}", 
				                                            getTotalMyStarCount, 
				                                            getMaxStarCount );		
			}

			SetStarReward();
		}else
		{
			// With no further reward row the progress block is hidden, and SetStarReward is
			// skipped, so the list is not rebuilt.
			_accumulate_Obj.SetActive(false);
		}
	}

	/// <summary>
	/// Does nothing unless all four singletons exist.
	/// </summary>
	public void OnClickHero() {
		if(ManagementUI.Instance && HeroInven.Instance && EquipInven.Instance && ItemInven.Instance) {
			StartCoroutine("waitInvenRecv");
		}
	}

	/// <summary>
	/// Requests hero, equipment and item inventories one after another. Each request waits, polling
	/// every 0.1 seconds, until its IsUpdate flag is set before the next is sent.
	/// </summary>
	IEnumerator waitInvenRecv() {
		HeroInven.Instance.Send_C2S_Hero_Inven();
		while (!HeroInven.Instance.IsUpdate) {
			yield return new WaitForSeconds(0.1f);
		}
		
		EquipInven.Instance.Send_C2S_Equip_Inven();
		while (!EquipInven.Instance.IsUpdate) {
			yield return new WaitForSeconds(0.1f);
		}
		
		ItemInven.Instance.Send_C2S_Item_Inven();
		while (!ItemInven.Instance.IsUpdate) {
			yield return new WaitForSeconds(0.1f);
		}

		// The callback is set before the management UI opens, so leaving it reshows this lobby
		// through OnAfterHeroManagement.
		ManagementUI.AfterExitManagementDel = new ManagementUI.AfterExitManagementDelegate(OnAfterHeroManagement);

		ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroManageUI);
		// Opens hero management with the inventory tab selected by setting the toggle and firing
		// its click handler.
		HeroManageUI.Instance._tglInventory.value = true;
		HeroManageUI.Instance.OnClickToggle(HeroManageUI.Instance._tglInventory);

		// The lobby is hidden only after the management UI has been added.
		Hide();	
	}

	public void OnAfterHeroManagement() {
		Show();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kQuestLobby);
	}

	/// <summary>
	/// Opens the main lobby's item inventory and then hides this lobby.
	/// </summary>
	public void OnClickItem() {
		MainLobbyUI.Instance.Show();
		MainLobbyUI.Instance.OnItemInvenButtonClick();
		Hide();	
	}
	
	/// <summary>
	/// Sends three requests without waiting for replies and leaves the lobby shown.
	/// </summary>
	public void OnClickShop() {
		HeroInven.Instance.Send_C2S_Hero_Inven();
		ItemInven.Instance.Send_C2S_Item_Inven();
		ShopUI.Instance.Send_Shop_Info();
	}

	/// <summary>
	/// The six area handlers differ only in the 0-based area index they open, always at stage 0,
	/// and they reset the panel's drag camera afterwards.
	/// </summary>
	public void OnClickArea0() {
		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.Show(0,0);
		}

		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.ResetDragCameraPosition();
		}
	}

	public void OnClickArea1() {
		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.Show(1,0);
		}

		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.ResetDragCameraPosition();
		}
	}

	public void OnClickArea2() {
		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.Show(2,0);
		}

		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.ResetDragCameraPosition();
		}
	}

	public void OnClickArea3() {
		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.Show(3,0);
		}

		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.ResetDragCameraPosition();
		}
	}

	public void OnClickArea4() {
		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.Show(4,0);
		}

		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.ResetDragCameraPosition();
		}
	}

	public void OnClickArea5() {
		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.Show(5,0);
		}

		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.ResetDragCameraPosition();
		}
	}
	
	/// <summary>
	/// Converts the 1-based area type to the panel's 0-based area index before opening the given
	/// stage.
	/// </summary>
	public void FromAdventure(int _difficulty, int _areaType, int _stageNum) {
		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.Show(_areaType-1, _stageNum);
		}		
		
		if(StageDataPanel.Instance != null) {
			StageDataPanel.Instance.ResetDragCameraPosition();
		}				
	}

	public void GetStarRewardClick() {
		// This client-side check only gates the request; the server's reply can still report too
		// few stars.
		if(getTotalMyStarCount >= getMaxStarCount){
			Send_C2S_Adv_Star_Reward(UserInfo.Instance.UserInfoData.adv_star_reward +1);
		}
	}

	public void Send_C2S_Adv_Star_Reward(int idx) {
		CPacket send = new CPacket();
		C2S_Adv_Star_Reward sendData = new C2S_Adv_Star_Reward();
		sendData.reward_id = idx;
		send.AddBsonPacket(sendData, PacketType.Adv_Star_Reward);
		// Sent through SendPacketWaitRequest, and the reply arrives in Recv_S2C_Adv_Star_Reward.
		ClientSocket.Instance.SendPacketWaitRequest(send);
	}
	
	public void Recv_S2C_Adv_Star_Reward(CPacket packet) {
		S2C_Adv_Star_Reward recved = packet.GetBsonPacket<S2C_Adv_Star_Reward>();

		// Code 0 means success.
		if(recved.result.Equals(0)){	// success
			// 메시지팝업

			// 보상 정보 추출
			if(adv_rewarData != null) {
				string spriteName = string.Empty;
				string itemName = string.Empty;
				switch ((StarRewardType)adv_rewarData.RewardType) {
				case StarRewardType.HERO:
					_starReward_popup_icon.atlas = LinkObjects.Instance.HeroAtlas;
					HeroTableData heroTableData = Table<HeroTableData>.GetProperty(adv_rewarData.RewardID);
					if (heroTableData != null){
						spriteName = heroTableData.IconID;
						itemName = heroTableData.Name;
					}
					break;
				case StarRewardType.EQUIP_ITEM:
					_starReward_popup_icon.atlas = LinkObjects.Instance.ItemAtlas;
					EquipItemTableData equipData = Table<EquipItemTableData>.GetProperty(adv_rewarData.RewardID);
					if(equipData != null){
						spriteName = equipData.Icon_Name;
						itemName = equipData.Name;
					}
					break;
				case StarRewardType.ITEM:
					_starReward_popup_icon.atlas = LinkObjects.Instance.ItemAtlas;
					ItemTableData itemData = Table<ItemTableData>.GetProperty(adv_rewarData.RewardID);
					if(itemData != null){
						spriteName = itemData.IconID;
						itemName = itemData.Name;
					}
					break;
				default:
					_starReward_popup_icon.atlas = LinkObjects.Instance.ItemAtlas;
					break;
				}
				_starReward_popup_icon.spriteName = spriteName;
				// The count is formatted with "N0", giving group separators, for example 1500 as
				// 1,500 in an English culture.
				_label_popup_mail.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxGetItem"),
				                                       itemName, adv_rewarData.RewardCount.ToString("N0"));
			}

			// 팝업띠우기
			ShowStarRewardPopup();


			// The increment comes after the popup is filled, since the popup reads the claimed
			// reward's row; SetTotalClearReward then moves adv_rewarData to the next row and
			// rebuilds the list.
			UserInfo.Instance.UserInfoData.adv_star_reward ++;
			SetTotalClearReward();

			
		} else if(recved.result.Equals(1)) { 
			// 이미 보유한 아이템
			MessageBoxUI.Instance.PushMessageBox(
				InGameMessageTable.GetPropertyFromLanguage("adv_star_reward_already"));
			
		} else if(recved.result.Equals(2)) { 
			// 별 부족
			MessageBoxUI.Instance.PushMessageBox(
				InGameMessageTable.GetPropertyFromLanguage("adv_star_reward_not_enough"));
			
		}  else if(recved.result.Equals(3)) { 
			// 테이블을 못 찾았을 때.
			MessageBoxUI.Instance.PushMessageBox(
				InGameMessageTable.GetPropertyFromLanguage("guild_deportation_result.kFail"));
			
		} else {
			//other..
			MessageBoxUI.Instance.PushMessageBox(
				string.Format(InGameMessageTable.GetPropertyFromLanguage("guild_deportation_result.kFail"), recved.result.ToString()));
		}

		// Runs for every result code, refreshing the effect from the current totals.
		CheckAccumulateGetEffect();
	}

	public void ShowStarRewardListButton() {
		// Each call flips the reward list between shown and hidden.
		_accumulateList_Obj.SetActive(!_accumulateList_Obj.activeSelf);

	}

	public void ShowStarRewardPopup() {
		_starReward_Popup.SetActive(true);
	}

	public void CloseStarRewardPopup() {
		_starReward_Popup.SetActive(false);
	}


	/// <summary>
	/// Shows the effect when the owned stars reach the next threshold, for example 50 &gt;= 50.
	/// After the last reward, the threshold is the one left over from before.
	/// </summary>
	public void CheckAccumulateGetEffect() {
		if(Instance != null && _accumulate_effect != null) { 
			if(Instance.GetQuestMyStarCount >= Instance.GetQuestMaxStarCount){
				_accumulate_effect.gameObject.SetActive(true);
			}else{
				_accumulate_effect.gameObject.SetActive(false);
			}
		}
	}

	// challenge tower
	public void OnClickedChallenge()
	{
		// Uses the same level gate as Show. Below it, a message formatted with the required level
		// is shown instead of a request.
		if(UserInfo.Instance.UserInfoData.accountInfo.level >= Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note)
		{
			ChallengeTowerUI.Instance.Send_ChallengeInfo(ChallengeTowerUI.ChallengeInItType.QuestLobby);
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("ChallengeLock_Message"),
			                                              Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note));
		}
	}
	// event boss
	public void OnClickBossRaid()
	{
		// Requests boss raid info, tagged as called from the quest lobby.
		BossRaidInfoUI.Instance.Send_WoardBossRaidInfo(BossRaidInfoUI.BossInitType.QuestLobby);
	}

}
