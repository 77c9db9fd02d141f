/*
 * Drives the pre-battle panel for an adventure stage: Show records the stage, Setup fills labels,
 * stars, drop ribbon, event badge, boss, monster and reward lists, potion cards and hero cards
 * from tables and user data, then a repeat-info request is sent whose reply switches between the
 * first-clear and repeat-clear reward panels. Potion selection lives in the _portions array and is
 * read back through GetSelectPortion and GetSelectPortionTableID. Normal, auto-repeat and sweep
 * starts all end in OnClickStartAdv, which checks payment and the repeat limit before dispatching
 * on QuestStagePanel's start type. Awake registers the packet handlers and hides the panel until
 * Show activates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdvReadyUI : MonoBehaviour
{
#region Variable

	/// <summary>
	/// Slot indices into _portions and _portionPositions; PORTION_MAX sizes both potion arrays and
	/// every loop over them.
	/// </summary>
	private const int PORTION_ATTACK = 0;
	private const int PORTION_DEFENSE = 1;
	private const int PORTION_EXTRA_GOLD = 2;
	private const int PORTION_EXTRA_EXP = 3;
	private const int PORTION_MAX = 4;
	/// <summary>
	/// Item table id for the attack slot; the ids for the other three slots are written as literals
	/// in both switches of SetPotionData.
	/// </summary>
	private const int PORTION_TABLE_ID = 8011;

/// <summary>
/// Set in Awake, so with more than one instance the last one to wake is the one reached through
/// Instance.
/// </summary>
public static AdvReadyUI Instance;
	/// <summary>
	/// Shown in Start, hidden while the formation screen is open, and shown again in
	/// AfterTeamFormationUI.
	/// </summary>
	public GameObject _uiObj = null;

#region Static Label

	/// <summary>
	/// These labels are filled once by Localization on the first Show; any left unassigned are
	/// skipped.
	/// </summary>
	public UILabel static_label_monster_info = null;
	public UILabel static_label_attribute = null;
	public UILabel static_label_reward = null;
	public UILabel static_label_my_sweeps = null;
	public UILabel static_label_sweeps_own = null;
	public UILabel static_label_sweeps_five = null;
	public UILabel static_label_auto_play = null;
	public UILabel static_label_adv_start = null;
	public UILabel static_label_team_select = null;
	public UILabel static_label_team_first = null;
	public UILabel static_label_team_second = null;
	public UILabel static_label_team_third = null;
	public UILabel static_label_buy_item = null;
	public UILabel static_label_first_clear_reward = null;
	public UILabel static_label_autoSkill_btn = null;

#endregion

#region Dynamic Label

	/// <summary>
	/// Localization writes this label without a null check, so it must be assigned in the
	/// inspector.
	/// </summary>
	public UILabel static_label_team_manage_btn = null;
	public UILabel label_stage_level = null;
	public UILabel label_stage_name = null;
	public UILabel label_item_explain  = null;
	public UILabel label_my_sweeps_count = null;
	public UILabel label_auto_skill_price = null;

#endregion

#region Potion

	public UILabel label_drop_type = null;
	public UISprite sprite_drop_type = null;
	public UISprite sprite_attribute = null;
	public UISprite sprite_boss_icon = null;
	public UISprite sprite_boss_attribute = null;
	/// <summary>
	/// Setup hides all entries, then shows the first _stage_StarCount of them, so the array needs
	/// at least as many entries as the highest star count.
	/// </summary>
	public UISprite[] sprite_stars = null;

	/// <summary>
	/// Rebuilt by SetMonsterInfoData, emptied in OnDisable, and hidden by Update while the friend
	/// list is visible.
	/// </summary>
	public GameObject obj_monster_list_root = null;
	public GameObject obj_monster_list_slot = null;
	public UIDraggableCamera monster_list_draggble_camera = null;

	/// <summary>
	/// Shared by all three reward categories: the table_type 0 call clears it and later calls
	/// append to it.
	/// </summary>
	public GameObject obj_reward_item_list_root = null;
	public GameObject obj_reward_item_list_slot = null;
	public UIDraggableCamera reward_item_list_draggable_camera = null;
	public SpringPosition reward_item_list_springposition = null;

	/// <summary>
	/// Row for the stage being shown; Setup leaves it null when the lookup fails, and the send
	/// methods read its ID.
	/// </summary>
	private AdvStageTableData _advStageData = null;
	public AdvStageTableData AdvStageData{ get{ return _advStageData; } } 

	/// <summary>
	/// Indexed by party number 0 to 2, the same indices that SelectTeamFirst, SelectTeamSecond and
	/// SelectTeamThird test.
	/// </summary>
	public UIToggle[] _advTeamSelect = null;
	/// <summary>
	/// Card i shows slot i of the chosen party, so each party needs at least hero_card.Length
	/// slots.
	/// </summary>
	public ManageHeroCard[] hero_card;

	public GameObject obj_drop_type;
	public GameObject obj_first_reward = null;
	public GameObject obj_repeat_reward = null;
	public GameObject obj_event;
	public GameObject obj_event_tooltip;
	public UILabel label_event_tooltip_label = null;

	/// <summary>
	/// Inspector group for the first-clear reward icon and count, filled by SetFirstRewardData.
	/// </summary>
	[System.Serializable]
	public class FirstClearReward
	{
		public UISprite _sprite_reward_icon;
		public UILabel _label_item_count;
	}
	public FirstClearReward first_clear_reward = new FirstClearReward();

	/// <summary>
	/// Inspector group for the repeat-clear reward, filled by SetRepeatRewardData; its progress and
	/// claim button depend on the server's clear count.
	/// </summary>
	[System.Serializable]
	public class RepeatClearReward
	{
		public UILabel _label_reward_name;
		public UILabel _label_item_count;
		public UILabel _label_play_count;
		public UISprite _sprite_reward_icon;
		public BoxCollider _box_reward_btn;
		public UISlider _slider_play_count;
	}
	public RepeatClearReward repeat_clear_reward = new RepeatClearReward();
	
	/// <summary>
	/// Last Adv_Repeat_Info reply; its is_first_clear flag decides which reward panel is shown.
	/// </summary>
	private S2C_Adv_Repeat_Info _clear_reward_info = null;
	public S2C_Adv_Repeat_Info AdvClearRewardInfo{ get{ return _clear_reward_info; } }




	#endregion

	public UIToggle _checkAutoSkill;
	public UISprite label_auto_price;

	/// <summary>
	/// Read from the global table on the first Show and compared against the user's gold in
	/// OnClickAutoSkill.
	/// </summary>
	private int _priceAutoSkill = 0;
	/// <summary>
	/// Set true only when the toggle is on and the gold check in OnClickAutoSkill did not reject
	/// it.
	/// </summary>
	private bool _isAutoSkill = false;
	public bool IsAutoSkill{ get{ return _isAutoSkill; }}
	
	public UILabel _selectExplain;

	/// <summary>
	/// Because Portion is a struct, the code changes it through _portions[i] in place; a local copy
	/// would not update the stored element.
	/// </summary>
	public struct Portion
	{
		private bool _isSelect;
		private ItemInfo _info;
		private HeroPortionCard _card;
		private UISprite _selectImg;

		/// <summary>
		/// Besides storing the flag, the setter pushes it to the card and to the select image, so
		/// both stay in step with the stored value.
		/// </summary>
		public bool IsSelect
		{
			get{ return _isSelect; }
			set{
				_isSelect = value;
				if(_card != null)
					_card.SelectCard(value);

				if(_selectImg != null)
					_selectImg.gameObject.SetActive(value);
			}
		}
		public ItemInfo Info
		{
			get{ return _info; }
			set{ _info = value; }
		}
		public HeroPortionCard Card
		{
			get { return _card; }
			set{ _card = value; }
		}
		public UISprite SelectImg
		{
			get { return _selectImg; }
			set { _selectImg = value; }
		}
	}
	
	/// <summary>
	/// Recomputed by each GetSelectPortion call; it holds 1.0 when no EXP_RATE potion is selected.
	/// </summary>
	private SecureFloat _expPotionRate = new SecureFloat();
	public SecureFloat ExpPotionRate{
		get { return _expPotionRate; }
	}

	/// <summary>
	/// Null until the first SetPotionData call creates the cards; after that the cards persist
	/// across Show calls and only their counts and selection change.
	/// </summary>
	private Portion[] _portions = null;
	public GameObject _portionPrefab;
	public GameObject[] _portionPositions;
	/// <summary>
	/// Earned stars for the current stage; compared with _stage_Max_StarCount to unlock auto-repeat
	/// and sweeps.
	/// </summary>
	private int _stage_StarCount = 0;
	public int Stage_StarCount{ get{ return _stage_StarCount; } }
	/// <summary>
	/// Star count needed to unlock auto-repeat and sweeps, read from the
	/// "AdvRepeatPlayOnClearPoint" global row.
	/// </summary>
	private int _stage_Max_StarCount = 0;
	public UILabel _label_Adv_Cleanup_Ticket;
	public int _stage_idx = 0;
	/// <summary>
	/// Tooltip anchor per potion slot; ClickCardToolTip converts the anchor's world position to a
	/// screen point.
	/// </summary>
	public GameObject[] _potionToolTipPositions;

	/// <summary>
	/// Found by name on the first tooltip request and cached for later ones.
	/// </summary>
	private Camera _mainCamera = null;
	
	private AdvReadyMonsterInfoSlot[] tempMonsterInfoSlot = null;
	private AdvReadyRewardItemSlot[] tempItemInfoSlot = null;
	private GameObject obj = null;

	/// <summary>
	/// Party index chosen through the team toggles; used to refresh hero cards after a team change
	/// or after the formation screen closes.
	/// </summary>
	private int _selectTeamNum = 0;
				
	private AdvRewardTableData _tempRewardTableData = null;
	private AdvRepeatClearRewardTableData _tempAdvRepeatTableData = null;

	#endregion

#region System

	/// <summary>
	/// Deactivating here means Start and OnEnable first run when Show activates the object; the
	/// packet handlers stay registered while it is hidden.
	/// </summary>
	void Awake()
	{
		AdvReadyUI.Instance = this;
		gameObject.SetActive(false);
		PacketManager.Instance.AddPacket(	PacketType.Adv_Repeat_Info,
		                                 	new EventHandler(Recv_S2C_Adv_Repeat_Info));
		PacketManager.Instance.AddPacket(	PacketType.Adv_Repeat_Reward,
		                                 	new EventHandler(Recv_S2C_Adv_Repeat_Reward));
	}

	// Use this for initialization
	void Start()
	{
		// Runs on the first activation, which comes from the first Show because Awake deactivated
		// the object.
		_uiObj.SetActive(true);
	}

	/// <summary>
	/// Turns on the toggle for the party HeroInven currently has selected; selectPartyNumber must
	/// be within _advTeamSelect's bounds.
	/// </summary>
	void OnEnable()
	{
		if(_advTeamSelect[HeroInven.Instance.HeroInvenData.selectPartyNumber] != null)
		{
			_advTeamSelect[HeroInven.Instance.HeroInvenData.selectPartyNumber].value = true;
		}
	}

	/// <summary>
	/// Makes Localization run only on the first Show.
	/// </summary>
	bool _isFirstShow = true;
	/// <summary>
	/// Order matters: activation runs OnEnable, Setup loads _advStageData, and only then can the
	/// repeat-info request read the stage ID.
	/// </summary>
	public void Show(int stageIdx)
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		gameObject.SetActive(true);
		
		_stage_idx = stageIdx;
		
		// Resetting to Normal means a sweep type chosen on an earlier visit does not carry over
		// into the next OnClickStartAdv.
		QuestStagePanel.Instance._startType = QuestStagePanel.StartType.Normal;
		Setup(stageIdx);
		Send_C2S_Adv_Repeat_Info();
		
		if(BigSizeEventPopupUI.Instance!=null)
		{
			BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kAdvReady);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);	
	}

	/// <summary>
	/// Checked every frame: both lists are hidden while the friend list panel is active and shown
	/// again once it closes.
	/// </summary>
	void Update()
	{
		if( AdvFriendListUI.Instance.gameObject.activeSelf )
		{
			if(obj_monster_list_root != null)
				obj_monster_list_root.gameObject.SetActive(false);
			if(obj_reward_item_list_root != null)
				obj_reward_item_list_root.gameObject.SetActive(false);
		}
		else
		{
			if(obj_monster_list_root != null)
				obj_monster_list_root.gameObject.SetActive(true);
			if(obj_reward_item_list_root != null)
				obj_reward_item_list_root.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Clears the generated slots so the next Show rebuilds the lists from scratch; passing true to
	/// GetComponentsInChildren includes inactive slots.
	/// </summary>
	void OnDisable()
	{
		if(obj_monster_list_root.transform.childCount > 0)
		{
			tempMonsterInfoSlot = obj_monster_list_root.GetComponentsInChildren<AdvReadyMonsterInfoSlot>(true);
			for ( int i = 0 ; i < tempMonsterInfoSlot.Length ; ++i )
				Destroy(tempMonsterInfoSlot[i].gameObject);
		}
		if(obj_reward_item_list_root.transform.childCount > 0)
		{
			tempItemInfoSlot = obj_reward_item_list_root.GetComponentsInChildren<AdvReadyRewardItemSlot>(true);
			for ( int i = 0 ; i < tempItemInfoSlot.Length ; ++i )
				Destroy(tempItemInfoSlot[i].gameObject);
		}
	}

	/// <summary>
	/// Besides setting texts, this caches the auto-skill price; the two sweep labels share one
	/// format string, filled with 1 and 5.
	/// </summary>
	public void Localization()
	{
		if( static_label_monster_info != null)
			static_label_monster_info.text = InGameMessageTable.GetPropertyFromLanguage("Text_HeroUI_Adv_MonsterInfo");
		if( static_label_attribute != null)
			static_label_attribute.text = InGameMessageTable.GetPropertyFromLanguage("static_label_attribute");
		if( static_label_reward != null)
			static_label_reward.text = InGameMessageTable.GetPropertyFromLanguage("static_label_reward");
		if( static_label_my_sweeps != null)
			static_label_my_sweeps.text = InGameMessageTable.GetPropertyFromLanguage("static_label_my_sweeps");
		if( static_label_sweeps_own != null)
			static_label_sweeps_own.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("static_label_sweeps_count"), 1);
		if( static_label_sweeps_five != null)
			static_label_sweeps_five.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("static_label_sweeps_count"), 5);
		if( static_label_auto_play != null)
			static_label_auto_play.text = InGameMessageTable.GetPropertyFromLanguage("static_label_outo_play");
		if( static_label_adv_start != null)
			static_label_adv_start.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_AdvStart");
		if( static_label_team_select != null)
			static_label_team_select.text = InGameMessageTable.GetPropertyFromLanguage("static_label_team_select");
		if( static_label_team_first != null)
			static_label_team_first.text = InGameMessageTable.GetPropertyFromLanguage("static_label_team_first");
		if( static_label_team_second != null)
			static_label_team_second.text = InGameMessageTable.GetPropertyFromLanguage("static_label_team_second");
		if( static_label_team_third != null)
			static_label_team_third.text = InGameMessageTable.GetPropertyFromLanguage("static_label_team_third");
		if( static_label_buy_item != null)
			static_label_buy_item.text = InGameMessageTable.GetPropertyFromLanguage("static_label_buy_item");
		if( static_label_first_clear_reward != null)
			static_label_first_clear_reward.text = InGameMessageTable.GetPropertyFromLanguage("static_label_first_clear_reward");

		// The Note field of this global row is used as the gold price of auto-skill.
		GlobalTableData tempdata = Table<GlobalTableData>.GetProperty("UseSkillAutoCostGold");
		_priceAutoSkill = tempdata.Note;

		static_label_autoSkill_btn.text = InGameMessageTable.GetPropertyFromLanguage("label_advQuest_auto_Btn");
		static_label_team_manage_btn.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kFormationManageUI");
	}

	/// <summary>
	/// When the stage row is missing it returns at once, so every widget keeps the previous stage's
	/// contents.
	/// </summary>
	public void Setup(int idx)
	{
		_advStageData = Table<AdvStageTableData>.GetProperty(idx);
		if (_advStageData == null)
		{
			return;
		}
		// Passes the area row's ID minus one; for example, an area row with ID 3 yields 2.
		QuestLobbyUI.Instance.SetLastPlayIndex(Table<AdvAreaInfoTableData>.GetProperty(_advStageData.AreaType).ID-1);
		// Only the three listed grades set the level label; any other value leaves its old text.
		switch ((AdvStageLevel)_advStageData.DifficultyGrade) {
		case AdvStageLevel.kNormal:
			if (label_stage_level != null)
			{
				label_stage_level.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_normal");
			}
			break;
		case AdvStageLevel.kHard:
			if (label_stage_level != null)
			{
				label_stage_level.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_hard");
			}
			break;
		case AdvStageLevel.kHell:
			if (label_stage_level != null)
			{
				label_stage_level.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_hell");
			}
			break;
		}
		if (label_stage_name != null)
		{
			label_stage_name.text = _advStageData.StageName;
		}

		// AutoSkill label
		if(label_auto_skill_price != null)
		{
			GlobalTableData tempdata = Table<GlobalTableData>.GetProperty("UseSkillAutoCostGold");
			label_auto_skill_price.text = tempdata.Note.ToString();
		}

		// 클리어 감별
		_stage_StarCount = UserInfo.Instance.UserInfoData.adv_area_info[_advStageData.AreaType-1].levelGetStarCount[(int)_advStageData.DifficultyGrade][_advStageData.ID];
		// The star count above is indexed by area (AreaType minus one), difficulty grade and stage
		// ID; with a required count of 3 and 2 earned stars, the repeat and sweep buttons show
		// their lock messages.
		_stage_Max_StarCount = Table<GlobalTableData>.GetProperty("AdvRepeatPlayOnClearPoint").Note;
		// All stars are hidden first so that a stage with fewer stars does not show leftovers from
		// the previous one.
		for ( int i = 0 ; i < sprite_stars.Length ; ++i ) 
		{
			sprite_stars[i].gameObject.SetActive(false);
		}
		for ( int j = 0 ; j < _stage_StarCount; ++j ) 
		{
			sprite_stars[j].gameObject.SetActive(true);
		}
		// 드랍 특성
		if( obj_drop_type != null)
		{
			// DropMark 0 hides the ribbon; 1 to 5 choose the label key; any other nonzero value
			// shows the ribbon but keeps the previous text.
			if(_advStageData.DropMark != 0)
			{
				obj_drop_type.gameObject.SetActive(true);
				if(label_drop_type != null)
				{
					switch(_advStageData.DropMark)
					{
					case 1:
						label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Gold");
						break;
					case 2:
						label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Exp");
						break;
					case 3:
						label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Hero");
						break;
					case 4:
						label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Equip");
						break;
					case 5:
						label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Monster");
						break;
					}
				}
			}
			else
			{
				obj_drop_type.gameObject.SetActive(false);
			}
		}
		// Repeats the show/hide choice for the sprite, picking the ribbon sprite by the same
		// DropMark values.
		if(sprite_drop_type != null)
		{
			if(_advStageData.DropMark != 0)
			{
				obj_drop_type.gameObject.SetActive(true);
				switch(_advStageData.DropMark)
				{
				case 1:
					sprite_drop_type.spriteName = "deco_ribbon_01";
					break;
				case 2:
					sprite_drop_type.spriteName = "deco_ribbon_02";
					break;
				case 3:
					sprite_drop_type.spriteName = "deco_ribbon_03";
					break;
				case 4:
					sprite_drop_type.spriteName = "deco_ribbon_04";
					break;
				case 5:
					sprite_drop_type.spriteName = "deco_ribbon_05";
					break;
				}
			}
			else
			{
				obj_drop_type.gameObject.SetActive(false);
			}
		}

		// The event badge starts hidden and is shown only when the gold event is active, the stage
		// has an entry in the rate map and that rate is above zero.
		obj_event.SetActive(false);
		if(UserInfo.Instance.IsActiveEvent(EventID.kAdventureGold) 
		   && UserInfo.Instance._eventList.adv_gold_up_rate != null
		   && UserInfo.Instance._eventList.adv_gold_up_rate.ContainsKey(_advStageData.ID)
		   )
		{
			int rate = UserInfo.Instance._eventList.adv_gold_up_rate[_advStageData.ID];
			if(rate > 0)
			{
				obj_event.SetActive(true);
				label_event_tooltip_label.text = string.Format("골드 획득 x {0}%", rate );
			}
		}

		// 보스 몬스터 정보
		MonsterTableData bossMonsterInfoData = Table<MonsterTableData>.GetProperty(_advStageData.MonsterInfo_Boss);
		// A missing boss row returns early, so the monster and reward lists, potions, hero cards,
		// ticket count and auto-repeat step are all skipped for this stage.
		if (bossMonsterInfoData == null)
		{
			return;
		}
		if (sprite_boss_icon != null)
		{
			sprite_boss_icon.spriteName = bossMonsterInfoData.IconID;
		}
		if (sprite_boss_attribute != null)
		{
			sprite_boss_attribute.spriteName = Table<AttributeTableData>.GetProperty(bossMonsterInfoData.AttributeID).IconID;
		}
		// 추천 속성 정보
		int recommendAttributeIdx	= Table<EquipItemTableData>.GetProperty(_advStageData.RecommendAttributeStone).AttributeID;
		// The recommended attribute comes from the equip item row named by
		// RecommendAttributeStone, whose AttributeID then picks the icon.
		if (sprite_attribute != null)
		{
			sprite_attribute.spriteName = Table<AttributeTableData>.GetProperty(recommendAttributeIdx).IconID;
		}
		// 몬스터 리스트
		SetMonsterInfoData();
		// 보상 리스트
		SetRewardItemData(_advStageData._RewardInfo_Hero, 0);
		// The three calls share one list, and only the table_type 0 call clears it, so the hero
		// call must run first.
		SetRewardItemData(_advStageData._RewardInfo_EquipItem, 1);
		SetRewardItemData(_advStageData._RewardInfo_Item, 2);
		// 물약
		SetPotionData();
		// 영웅
		SetHeroData(HeroInven.Instance.HeroInvenData.selectPartyNumber);
		
		// Shows the user's sweep_point value, which OnCleanUpButton_1 and OnCleanUpButton_2 check
		// before asking.
		_label_Adv_Cleanup_Ticket.text = UserInfo.Instance.UserInfoData.sweep_point.ToString();
		
		// During auto-repeat the next run starts by itself once the item inventory has loaded.
		if(QuestManager.Instance.IsAutoRepeat)
		{
			StartCoroutine("WaitAutoRepeat");
		}
	}
	
	/// <summary>
	/// Polls every 0.1 s until the item inventory reports it is updated, waits another 0.2 s, then
	/// checks the flag again because it may have been cleared during the wait.
	/// </summary>
	IEnumerator WaitAutoRepeat()
	{
		while(ItemInven.Instance.IsUpdate == false)
		{
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.2f);
		
		// AutoRepeat여부
		if( QuestManager.Instance.IsAutoRepeat )
			OnClickStartAdv();
	}

	/// <summary>
	/// Refreshes every hero card from party[partyIdx], reactivating hidden cards; nothing happens
	/// if the inventory is absent or there are no cards.
	/// </summary>
	public void SetHeroData( int partyIdx )
	{
		if( HeroInven.Instance != null &&
		   HeroInven.Instance.HeroInvenData != null &&
		   hero_card.Length > 0 )
		{
			for ( int i = 0 ; i < hero_card.Length; ++i )
			{
				if(hero_card[i].gameObject.activeSelf == false)
					hero_card[i].gameObject.SetActive(true); 
				hero_card[i].UpdateCard(HeroInven.Instance.HeroInvenData.party[partyIdx][i]);
			}
		}
	}

	/// <summary>
	/// Destroys the old slots, adds one slot per entry in the stage's _MonsterInfo array, then asks
	/// the table to reposition.
	/// </summary>
	public void SetMonsterInfoData()
	{
		if(obj_monster_list_root.transform.childCount > 0)
		{
			tempMonsterInfoSlot = obj_monster_list_root.GetComponentsInChildren<AdvReadyMonsterInfoSlot>(true);
			for ( int i = 0 ; i < tempMonsterInfoSlot.Length ; ++i )
				Destroy(tempMonsterInfoSlot[i].gameObject);
		}
		
		for ( int i = 0 ; i < _advStageData._MonsterInfo.Length ; ++i )
		{
			obj = NGUITools.AddChild(obj_monster_list_root, obj_monster_list_slot);
			if (obj)
			{
				obj.GetComponent<AdvReadyMonsterInfoSlot>().SetData(_advStageData._MonsterInfo[i]);
			}
		}
		// Setting repositionNow makes the UITable lay out its children on its next update, not
		// right now.
		obj_monster_list_root.GetComponent<UITable>().repositionNow = true;
	}

	/// <summary>
	/// table_type is passed to each slot along with the id (0 for heroes, 1 for equipment, 2 for
	/// items); zero ids are skipped, so the array {0, 501, 0} adds one slot.
	/// </summary>
	public void SetRewardItemData( int[] reward_items, int table_type )
	{
		// 삭제
		if(table_type == 0 && obj_reward_item_list_root.transform.childCount > 0)
		{
			tempItemInfoSlot = obj_reward_item_list_root.GetComponentsInChildren<AdvReadyRewardItemSlot>(true);
			for ( int i = 0 ; i < tempItemInfoSlot.Length ; ++i )
				Destroy(tempItemInfoSlot[i].gameObject);
		}
		
		// 아이템 보상 리스트		
		if (reward_items.Length > 0)
		{
			for ( int i = 0 ; i < reward_items.Length; i++ ) 
			{
				if (reward_items[i] == 0)
				{
					continue;
				}
				obj = NGUITools.AddChild(obj_reward_item_list_root, obj_reward_item_list_slot);
				if (obj != null)
				{
					obj.GetComponent<AdvReadyRewardItemSlot>().SetData(reward_items[i], table_type);
				}
			}
		}
		obj_reward_item_list_root.GetComponent<UITable>().repositionNow = true;
		
		// 리스트 슬라이딩 초기화
		reward_item_list_springposition.enabled = false;
		// The spring is disabled first so it stops moving the camera; then the list's draggable
		// camera is put back at a fixed local position.
		reward_item_list_draggable_camera.transform.localPosition = new Vector3(-10030, 0, 0);
	}

	/// <summary>
	/// Creates the four potion cards on the first call only; every call then refreshes each card's
	/// count and selection from the item inventory.
	/// </summary>
	public void SetPotionData()
	{
		int tableId = 0;
		ItemInfo findInfo = null;
		if(_portions == null)
		{	
			GameObject obj = null;
			_portions = new Portion[PORTION_MAX];
			for ( int i = 0 ; i < PORTION_MAX ; ++i )
			{
				obj = NGUITools.AddChild(_portionPositions[i], _portionPrefab);
				if (obj != null)
				{
					// Maps the slot index to its item table id; the same mapping is repeated in
					// the refresh loop below.
					switch(i)
					{
					case PORTION_ATTACK				: tableId = PORTION_TABLE_ID; break;
					case PORTION_DEFENSE			: tableId = 8021;				break;
					case PORTION_EXTRA_GOLD			: tableId = 8051; break;
					case PORTION_EXTRA_EXP		: tableId = 8061; break;
					}

					_portions[i].Card = obj.GetComponent<HeroPortionCard>();
					_portions[i].Card.UpdateCard(tableId, i);
					// The selection is assigned through the array element, so it is stored in
					// _portions and pushed to the new card.
					_portions[i].IsSelect = false;
					obj.name = string.Format("HeroPotionCard{0}", i+1);
				}
			}
		}

		for ( int i = 0 ; i < PORTION_MAX ; ++i )
		{
			switch(i)
			{
			case PORTION_ATTACK				: tableId = PORTION_TABLE_ID; break;
			case PORTION_DEFENSE			: tableId = 8021;				break;
			case PORTION_EXTRA_GOLD			: tableId = 8051; break;
			case PORTION_EXTRA_EXP		: tableId = 8061; break; 
			}

			// Finds the first inventory entry with this table id, or null; the lambda reads
			// tableId during the call, so it sees the current slot's id.
			findInfo = System.Array.Find<ItemInfo>(ItemInven.Instance.ItemInvenData.item, (ItemInfo aInfo) => {
				return aInfo.item_table_id == tableId;
			});

			if(findInfo != null)
			{
				// When the item is in stock, an earlier selection is kept; it is cleared only when
				// the stack count has dropped to zero or below.
				_portions[i].Info = findInfo;
				_portions[i].Card.SetCount(findInfo.stack_count);

				// IsSelect에 대한 초기 설정이 있으나, 기존 Set값은 유지
				if(findInfo.stack_count <= 0)
					_portions[i].IsSelect = false;
			}
			else
			{
				// A missing item gets a placeholder carrying only its table id, so Info is never
				// left null after this loop.
				ItemInfo emptyInfo = new ItemInfo();
				emptyInfo.item_table_id = tableId;

				_portions[i].Info = emptyInfo;
				_portions[i].Card.SetCount(0);
				_portions[i].IsSelect = false;
			}
		}
	}
	
	/// <summary>
	/// Flips the selection of the slot at position, then shows the potion's name and tooltip joined
	/// by a run of spaces; _portions must already exist.
	/// </summary>
	public void SelectPortionText(int tableId, int position)
	{
		if( tableId > 0 && position < _portions.Length )
		{
			string temp = string.Empty;
			string temp2 = string.Empty;

			_portions[position].IsSelect = !_portions[position].IsSelect;
				
			switch(position)
			{
			case PORTION_ATTACK:
			case PORTION_DEFENSE:
			case PORTION_EXTRA_GOLD:
			case PORTION_EXTRA_EXP:
				temp = _portions[position].Info.tableData.Name;
				temp2 = _portions[position].Info.tableData.ToolTip;
				break;
			default:
				temp = InGameMessageTable.GetPropertyFromLanguage("HeroUIAdvItemEmpty");;
				temp2 = string.Empty;
				break;
			}

			_selectExplain.text = string.Format("{0}            {1}", temp, temp2);
		}
	}

	/// <summary>
	/// If the toggle turns on while gold is below the price and auto-skill is not free, it offers
	/// to buy gold and switches the toggle back off; with a price of 500 and 300 gold, _isAutoSkill
	/// is not set to true.
	/// </summary>
	public void OnClickAutoSkill()
	{
		if(_checkAutoSkill != null)
		{
			if(_checkAutoSkill.value)
			{
				if(UserInfo.Instance != null 
				   && UserInfo.Instance.UserInfoData.gold < _priceAutoSkill
				   && UserInfo.Instance.IsAutoSkillFree() == false
				   )
				{
					// Passes this object and the name "BuyGold" as the confirm action of the box.
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvPriceAutoSkill"),
					                                     gameObject,
					                                     "BuyGold",
					                                     InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvBuyGold"));
					_checkAutoSkill.value = false;
				}
				else
				{
					_isAutoSkill = true;
				}
			}
			else
				_isAutoSkill = false;
		}
	}

	/// <summary>
	/// Confirm action of the gold prompt in OnClickAutoSkill; it opens the shop's gold section when
	/// the shop exists.
	/// </summary>
	public void BuyGold()
	{
		if(ShopUI.Instance != null)
		{
			ShopUI.Instance.OnClickTopGoldButton();
		}
	}

	/// <summary>
	/// Single start path: it maps the start type to a run count (5 for CleanUp_5, otherwise 1),
	/// checks payment for that count, checks the auto-repeat limit, then dispatches on the start
	/// type.
	/// </summary>
	public void OnClickStartAdv()
	{
		if(QuestStagePanel.Instance != null    && AdvFriendListUI.Instance != null && AccountUI.Instance!=null)
		{
			int type = 1;

			if(QuestStagePanel.Instance._startType == QuestStagePanel.StartType.CleanUp_1)
				type = 1;
			if(QuestStagePanel.Instance._startType == QuestStagePanel.StartType.CleanUp_5)
				type = 5;
			else
				type = 1;

			// If payment fails, it offers BuyKey and also ends auto-repeat, so WaitAutoRepeat will
			// not retry.
			if( !HeroUIValidation.Instance.CheckPayment( HeroUIValidation.Type.kStartAdv, type ) )
			{
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("kNotEnoughPP"), gameObject, "BuyKey", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy") );
				QuestManager.Instance.IsAutoRepeat = false;
				return ;
			}
			
			// Auto-repeat stops once _adv_auto_count reaches the "AdvRepeatPlayMaxCount" global
			// value; for example, 10 runs against a limit of 10 shows "10/10" and clears the flag.
			if(QuestManager.Instance.IsAutoRepeat && QuestManager.Instance._adv_auto_count >= Table<GlobalTableData>.GetProperty("AdvRepeatPlayMaxCount").Note)
			{
				MessageBoxUI.Instance.PushMessageBox( string.Format("{0}\n[FFFF00]{1}/{2}[-]", InGameMessageTable.GetPropertyFromLanguage("adv_auto_repeat_Limit"), QuestManager.Instance._adv_auto_count, Table<GlobalTableData>.GetProperty("AdvRepeatPlayMaxCount").Note ) );
				QuestManager.Instance.IsAutoRepeat = false;
				return ;
			}

			// A normal start during auto-repeat skips the friend list and starts the stage
			// directly; a manual start opens the friend list for this stage.
			if(QuestStagePanel.Instance._startType == QuestStagePanel.StartType.Normal)
			{
					if(QuestManager.Instance.IsAutoRepeat)
					{
						ConnectUI.Instance._donHideUI = false;
						if(StageDataPanel.Instance != null && StageDataPanel.Instance.gameObject.activeSelf)
						{
							StageDataPanel.Instance.gameObject.SetActive(false);
						}
						QuestStagePanel.Instance.StartAdventure(_advStageData.ID);
					}
					else
					{
						AdvFriendListUI.Instance.Show( _advStageData.ID );
					}
			}
			else if(QuestStagePanel.Instance._startType == QuestStagePanel.StartType.CleanUp_1)
			{
				QuestStagePanel.Instance.StartCleanUpStage(_advStageData.ID, 1);
			}
			else if(QuestStagePanel.Instance._startType == QuestStagePanel.StartType.CleanUp_5)
			{
				QuestStagePanel.Instance.StartCleanUpStage(_advStageData.ID, 5);
			}

			// Runs after any dispatched start unless an account level-up is already flagged.
			if(AccountUI.Instance != null)
			{
				if(AccountUI.Instance._isAccountLevelUp == false)
					AccountUI.Instance.SetAdvBeforeLevel();
			}
		}
	}

	/// <summary>
	/// Returns one entry per slot: the item uid if selected, otherwise 0; it also recomputes
	/// ExpPotionRate, so the rate is only current after this call.
	/// </summary>
	public int[] GetSelectPortion()
	{
		int[] _selectIndex = new int[PORTION_MAX];
		_expPotionRate.Set(1.0f);
		if(_portions != null && _portions.Length == PORTION_MAX)
	{
			for ( int i = 0 ; i < PORTION_MAX ; ++i )
		{
			if(_portions[i].Info != null)
				{
					_selectIndex[i] = _portions[i].IsSelect ? _portions[i].Info.uid : 0;
					if( _selectIndex[i] > 0 &&
						_portions[i].Info.tableData.OptionType_1 == OptionTypeEnum.kEXP_RATE)
					{
						// OptionPoint_1 is scaled by 10000, so 15000 gives 1.5; a result of zero
						// or less, or above 3.0, falls back to 1.0, and if several selected slots
						// qualify, the last one wins.
						_expPotionRate.Set((float)((1.0 * _portions[i].Info.tableData.OptionPoint_1)/10000.0));
						if(_expPotionRate.Get() <= 0 || _expPotionRate.Get() > 3.0f)
							_expPotionRate.Set(1.0f);
					}
			}
			else
			{
					_selectIndex[i] = 0;
			}
			}
		}

		return _selectIndex;
	}

	/// <summary>
	/// Same as GetSelectPortion but returns table ids; both return all zeros if the cards have not
	/// been created yet.
	/// </summary>
	public int[] GetSelectPortionTableID()
	{
		int[] _selectedPortionTableID = new int[PORTION_MAX];
		if(_portions != null && _portions.Length == PORTION_MAX)
		{
			for ( int i = 0 ; i < PORTION_MAX ; ++i )
			{
				if(_portions[i].Info != null)
				{
					_selectedPortionTableID[i] = _portions[i].IsSelect ? _portions[i].Info.item_table_id : 0;
				}
				else
				{
					_selectedPortionTableID[i] = 0;
				}
			}
		}
		return _selectedPortionTableID;
	}

	/// <summary>
	/// Works as a toggle: it closes the formation screen if it is open, otherwise reloads the
	/// inventories and then opens it; stopping first keeps only one load running.
	/// </summary>
	public void OnClickTeamManagement()
	{
		if( ManagementUI.Instance != null)
		{
			if(ManagementUI.Instance.IsContainsManageUI(ManagementUI.ManageType.kFormationManageUI) == true )
			{
				ManagementUI.Instance.CloseManageUI();
			}
			else
			{
				StopCoroutine("WaitInvenRecv");
				StartCoroutine("WaitInvenRecv");
			}
		}
	}

	/// <summary>
	/// Requests hero, equipment and item inventories in that order, each waiting for its IsUpdate
	/// flag at 0.1 s polls, before registering the close callback and opening the formation screen
	/// on its first tab.
	/// </summary>
	IEnumerator WaitInvenRecv()
	{
		if(HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
		{
			HeroInven.Instance.Send_C2S_Hero_Inven();
			while(HeroInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}
			EquipInven.Instance.Send_C2S_Equip_Inven();
			while(EquipInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}
			ItemInven.Instance.Send_C2S_Item_Inven();
			while(ItemInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}

			if(ManagementUI.Instance)
			{
				ManagementUI.AfterExitManagementDel = new ManagementUI.AfterExitManagementDelegate(AfterTeamFormationUI);
				ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kFormationManageUI);
				FormationManageUI.Instance._tglFormationBtns[0].value = true;
				_uiObj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Called when the formation screen closes: it restores the panel, the top bar state and the
	/// cards for the chosen party.
	/// </summary>
	public void AfterTeamFormationUI()
	{
		_uiObj.SetActive(true);
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIAdv);
		
		SetHeroData( _selectTeamNum );
	}

	public int SelectAdvTeamNum{ get{ return _selectTeamNum; } }
	/// <summary>
	/// Acts only when its toggle reads on, so the call for a toggle being switched off changes
	/// nothing.
	/// </summary>
	public void SelectTeamFirst()
	{
		if(_advTeamSelect[0] != null && _advTeamSelect[0].value == true)
		{
			_selectTeamNum = 0;
			HeroInven.Instance.ChangeTeam(OnAfterChangeTeam, HeroEnum.Position.kTeam1);
		}
	}
	public void SelectTeamSecond()
	{
		if(_advTeamSelect[1] != null && _advTeamSelect[1].value == true)
		{

			_selectTeamNum = 1;
			HeroInven.Instance.ChangeTeam(OnAfterChangeTeam, HeroEnum.Position.kTeam2);
		}
	}
	public void SelectTeamThird()
	{
		if(_advTeamSelect[2] != null && _advTeamSelect[2].value == true)
		{

			_selectTeamNum = 2;
			HeroInven.Instance.ChangeTeam(OnAfterChangeTeam, HeroEnum.Position.kTeam3);
		}
	}

	/// <summary>
	/// A null result leaves the hero cards as they were.
	/// </summary>
	void OnAfterChangeTeam(object result)
	{
		if(result != null)
		{
			SetHeroData( _selectTeamNum );
		}
	}

	/// <summary>
	/// Below the required stars it only shows the lock message; otherwise it asks for confirmation
	/// with OnAutoRepeatStart as the confirm action.
	/// </summary>
	public void OnAutoRepeatButton()
	{
		ConnectUI.Instance._donHideUI = false;
		if(_stage_StarCount < _stage_Max_StarCount)
		{
			MessageBoxUI.Instance.PushMessageBox( string.Format( InGameMessageTable.GetPropertyFromLanguage("adv_Repeat_Play_Lock"), _stage_Max_StarCount) );
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox( string.Format("{0}\n{1}", InGameMessageTable.GetPropertyFromLanguage("adv_ready_auto_repeat_popup1"), InGameMessageTable.GetPropertyFromLanguage("adv_ready_auto_repeat_popup2")), gameObject, "OnAutoRepeatStart", InGameMessageTable.GetPropertyFromLanguage("adv_ready_auto_repeat_start") );
		}
	}
	
	/// <summary>
	/// Sets the auto-repeat flag before the deferred start so OnClickStartAdv takes the
	/// direct-start branch.
	/// </summary>
	public void OnAutoRepeatStart()
	{
		QuestManager.Instance.IsAutoRepeat = true;
		StartCoroutine("EndFrameStartAdv");
	}
	
	/// <summary>
	/// Checks in order: stars unlocked, at least one sweep ticket, then asks for confirmation with
	/// StartCleanUp_1.
	/// </summary>
	public void OnCleanUpButton_1()
	{
		if(_stage_StarCount < _stage_Max_StarCount)
		{
			MessageBoxUI.Instance.PushMessageBox( string.Format(InGameMessageTable.GetPropertyFromLanguage("adv_Sweep_Play_Lock"), _stage_Max_StarCount) );
		}
		else if(UserInfo.Instance.UserInfoData.sweep_point < 1)
		{
			MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("adv_cleanup_enough_ticket"));
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox( string.Format( InGameMessageTable.GetPropertyFromLanguage("adv_Sweep_Play_Ask"), 1), gameObject, "StartCleanUp_1", InGameMessageTable.GetPropertyFromLanguage("adv_ready_auto_repeat_start"), gameObject, null, InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxCancle"));
		}
	}
	
	/// <summary>
	/// Same checks as the single sweep but needs 5 tickets; with 4 tickets it shows the not-enough
	/// message.
	/// </summary>
	public void OnCleanUpButton_2()
	{
		if(_stage_StarCount < _stage_Max_StarCount)
		{
			MessageBoxUI.Instance.PushMessageBox( string.Format(InGameMessageTable.GetPropertyFromLanguage("adv_Sweep_Play_Lock"), _stage_Max_StarCount) );
		}
		else if(UserInfo.Instance.UserInfoData.sweep_point < 5)
		{
			MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("adv_cleanup_enough_ticket"));
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox( string.Format( InGameMessageTable.GetPropertyFromLanguage("adv_Sweep_Play_Ask"), 5), gameObject, "StartCleanUp_5", InGameMessageTable.GetPropertyFromLanguage("adv_ready_auto_repeat_start"), gameObject, null, InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxCancle"));
		}
	}
	
	/// <summary>
	/// The start type set here is what OnClickStartAdv reads; it stays set until the next Show
	/// resets it to Normal.
	/// </summary>
	public void StartCleanUp_1()
	{
		QuestStagePanel.Instance._startType = QuestStagePanel.StartType.CleanUp_1;
		StartCoroutine("EndFrameStartAdv");
	}

	public void StartCleanUp_5()
	{
		QuestStagePanel.Instance._startType = QuestStagePanel.StartType.CleanUp_5;
		StartCoroutine("EndFrameStartAdv");
	}

	#endregion

	/// <summary>
	/// Waits until the end of the current frame, so the start runs after the frame that handled the
	/// confirm click.
	/// </summary>
	IEnumerator EndFrameStartAdv()
	{
		yield return new WaitForEndOfFrame();
		OnClickStartAdv();
	}

	/// <summary>
	/// Restarting the coroutine means only the most recent sweep result waits to be shown.
	/// </summary>
	public void WaitCleanUpPopupShow(S2C_AdvCleanUp _advClear)
	{
			StopCoroutine("WaitCleanupPopup");
			StartCoroutine("WaitCleanupPopup", _advClear);
	}

	/// <summary>
	/// Polls every 0.1 s until AdvQuestUI is no longer waiting for user info, then shows the sweep
	/// result popup.
	/// </summary>
	IEnumerator WaitCleanupPopup(S2C_AdvCleanUp _advClear)
	{
		while(AdvQuestUI.Instance.isWait_Recv_UserInfo)
		{
			yield return new WaitForSeconds(0.1f);
		}

		AdvCleanUpResultPopup.Instance.Show(_advClear);
	}

#region Send & Recv Packet

	/// <summary>
	/// Asks for the repeat-reward state of the current stage; Recv_S2C_Adv_Repeat_Info, registered
	/// in Awake, handles the reply.
	/// </summary>
	public void Send_C2S_Adv_Repeat_Info()
	{
		CPacket msg = new CPacket();
		C2S_Adv_Repeat_Info tempData = new C2S_Adv_Repeat_Info();

		tempData.stage_id = _advStageData.ID;

		msg.AddBsonPacket(tempData, PacketType.Adv_Repeat_Info);

		ClientSocket.Instance.SendPacketWaitRequest( msg );
	}

	/// <summary>
	/// is_first_clear true shows the repeat panel and false shows the first-clear panel; they are
	/// activated before the Set methods run because both methods check activeSelf.
	/// </summary>
	public void Recv_S2C_Adv_Repeat_Info(CPacket packet)
	{
		if(packet != null)
		{
			_clear_reward_info = packet.GetBsonPacket<S2C_Adv_Repeat_Info>();

			if(_clear_reward_info != null)
			{
				// 최초 클리어 보상 설정
				if(obj_first_reward != null)
				{
					obj_first_reward.gameObject.SetActive(!_clear_reward_info.is_first_clear);
				}
				if(obj_repeat_reward != null)
				{
					obj_repeat_reward.gameObject.SetActive(_clear_reward_info.is_first_clear);
				}


				// 보상 획득 여부에 따라 데이터 설정
				if(_clear_reward_info.is_first_clear)
				{
					SetRepeatRewardData();
				}
				else
				{
					SetFirstRewardData();
				}
			}
		}
	}
	
	/// <summary>
	/// Reads the reward row keyed by the stage ID and shows its first-clear item icon and count.
	/// </summary>
	public void SetFirstRewardData()
	{
		if(obj_first_reward != null && obj_first_reward.gameObject.activeSelf == true)
		{
			_tempRewardTableData = Table<AdvRewardTableData>.GetProperty(_advStageData.ID);
			if(_tempRewardTableData != null)
			{
				first_clear_reward._sprite_reward_icon.spriteName = Table<ItemTableData>.GetProperty(_tempRewardTableData.FirstRewardItemID).IconID;
				first_clear_reward._label_item_count.text = _tempRewardTableData.FirstRewardItemCount.ToString();
			}
		}
	}
	
	/// <summary>
	/// repeat_reward_item_index 1 to 3 selects the reward pair; any other value gives count 0, and
	/// the icon stays unchanged when no item row matches.
	/// </summary>
	public void SetRepeatRewardData()
	{
		ItemTableData tempItemTable;
		int tempItemID = 0;
		int tempItemCount = 0;

		if(obj_repeat_reward != null && obj_repeat_reward.gameObject.activeSelf == true)
		{
			_tempAdvRepeatTableData = Table<AdvRepeatClearRewardTableData>.GetProperty(_advStageData.RepeatClearRewardID);
			if(_tempAdvRepeatTableData != null)
			{
				repeat_clear_reward._label_reward_name.text = _tempAdvRepeatTableData.Name;

				switch(_clear_reward_info.repeat_reward_item_index)
				{
				case 1:
					tempItemID = _tempAdvRepeatTableData.Reward1_ItemID;
					tempItemCount = _tempAdvRepeatTableData.Reward1_Count;
					break;
				case 2:
					tempItemID = _tempAdvRepeatTableData.Reward2_ItemID;
					tempItemCount = _tempAdvRepeatTableData.Reward2_Count;
					break;
				case 3:
					tempItemID = _tempAdvRepeatTableData.Reward3_ItemID;
					tempItemCount = _tempAdvRepeatTableData.Reward3_Count;
					break;

				default:
					tempItemID = 0;
					tempItemCount = 0;
					break;
				}
				repeat_clear_reward._label_item_count.text = tempItemCount.ToString();

				tempItemTable = Table<ItemTableData>.GetProperty(tempItemID);
				if(tempItemTable != null)
				{
					repeat_clear_reward._sprite_reward_icon.spriteName = Table<ItemTableData>.GetProperty(tempItemID).IconID;
				}

				if(repeat_clear_reward._label_play_count != null)
				{
					// Progress is shown as "clears / needed": 3 of 10 shows "3 / 10", sets the
					// slider to 0.3 and hides the claim button until the count reaches 10.
					repeat_clear_reward._label_play_count.text = string.Format("{0} / {1}", _clear_reward_info.repeat_clear_count, _tempAdvRepeatTableData.ConditionClearCount);
				}

				if(repeat_clear_reward._box_reward_btn != null)
				{
					if((_clear_reward_info.repeat_clear_count >= _tempAdvRepeatTableData.ConditionClearCount))
					{
						repeat_clear_reward._box_reward_btn.gameObject.SetActive(true);
					}
					else
					{
						repeat_clear_reward._box_reward_btn.gameObject.SetActive(false);
					}
				}
				if(repeat_clear_reward._slider_play_count != null)
				{
					repeat_clear_reward._slider_play_count.value = ((float)_clear_reward_info.repeat_clear_count / (float)_tempAdvRepeatTableData.ConditionClearCount);					
				}
			}
		}
	}

	/// <summary>
	/// Claims the repeat reward for the current stage; the reply is handled by
	/// Recv_S2C_Adv_Repeat_Reward.
	/// </summary>
	public void Send_C2S_Adv_Repeat_Reward()
	{
		CPacket msg = new CPacket();
		C2S_Adv_Repeat_Reward tempData = new C2S_Adv_Repeat_Reward();

		tempData.stage_id = _advStageData.ID;

		msg.AddBsonPacket(tempData, PacketType.Adv_Repeat_Reward);

		ClientSocket.Instance.SendPacketWaitRequest( msg );
	}
	
	/// <summary>
	/// Result 0 reports success and asks for the repeat info again so the panel shows the new
	/// state; 1 reports failure; any other code is shown with its number.
	/// </summary>
	public void Recv_S2C_Adv_Repeat_Reward(CPacket packet)
	{
		if(packet != null)
		{
			S2C_Adv_Repeat_Reward tempData = packet.GetBsonPacket<S2C_Adv_Repeat_Reward>();
			
			if(tempData != null)
			{
				switch(tempData.result)
				{
				case 0:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("adv_repeat_reward_success"));
					Send_C2S_Adv_Repeat_Info();
					break;
				case 1:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("adv_repeat_reward_fail"));
					break;
				default:
					MessageBoxUI.Instance.PushMessageBox( string.Format("{0} : {1}", "Server ERR", tempData.result) );
					break;
				}
			}
		}
	}

	public void OnClickSendRepeatReward()
	{
		Send_C2S_Adv_Repeat_Reward();
	}

#endregion



#region Purchase

	#region Buy Key

	/// <summary>
	/// Confirm action of the payment-failure message in OnClickStartAdv; it opens the shop's key
	/// section.
	/// </summary>
	public void BuyKey()
	{
		if(ShopUI.Instance != null)
		{
			ShopUI.Instance.OnClickTopKeyButton();
		}
	}


	#endregion

#endregion	
#region Potion UI ToolTip

	/// <summary>
	/// Accepts positions 0 to 3 only; it finds the camera named "UI Camera1" once, caches it, and
	/// places the tooltip at the screen point of that slot's anchor.
	/// </summary>
	public void ClickCardToolTip(ItemTableData itemData, int position)
	{
		if(itemData != null && (0<=position && position < 4) )
		{
			if(_mainCamera == null)
			{
				_mainCamera = System.Array.Find(Camera.allCameras, (Camera cam) => {
					return cam.name == "UI Camera1";
				});
			}

			if(_mainCamera != null && CommonUI.Instance != null && position < _potionToolTipPositions.Length && _potionToolTipPositions[position] != null)
			{
				CommonUI.Instance.ToolTip(itemData.Name, itemData.ToolTip, _mainCamera.name, _mainCamera.WorldToScreenPoint(_potionToolTipPositions[position].transform.position));
			}
		}
	}

	/// <summary>
	/// Shows the event tooltip object if it is assigned; HideEventTooltip hides it again.
	/// </summary>
	public void ShowEventToolTip()
	{
		if(obj_event_tooltip != null)
		{
			obj_event_tooltip.SetActive(true);
		}
	}

	public void HideEventTooltip()
	{
		if(obj_event_tooltip != null)
		{
			obj_event_tooltip.SetActive(false);
		}
	}
	#endregion	

}
