/*
 * Displays the detail panel for one town production building and sends the player's requests about
 * it. Show stores the given TownObjectInfo in _info, localizes the static labels once, and
 * switches the top bar. It then calls UpdateUI, which fills the labels from the building's table
 * data with guild buffs applied, rebuilds the 3D model only when the table row changes, and
 * refreshes the upgrade timer and placed-hero icons. The button handlers read the same _info to
 * open the upgrade screen, confirm and send finish-now or cancel packets, step through the
 * building types, or fetch inventories for the formation screen. UpdateInfo and UpdateUpgradeTime
 * let outside code refresh an open panel without running Show again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TownObjectInfoUI : MonoBehaviour 
{
	/// <summary>
	/// Set by the first instance to wake; any later instance leaves it unchanged, so callers keep
	/// reaching that first panel.
	/// </summary>
	public static TownObjectInfoUI Instance;
	
	public GameObject _uiObj;
	
	/// <summary>
	/// The building currently shown. The update and request methods dereference it, so Show or
	/// UpdateInfo must run before any of them.
	/// </summary>
	public TownObjectInfo _info;
	private ItemTableData _makeItemData;
	
	private int _showCurLastLevel;
	private const int MAX_SHOW_LEVEL_COUNT = 6;
	
	private const int MAX_MAKE_ITEM_COUNT = 6;
	
	private const int TOWN_OBJECT_MAX_LEVEL = 12;
	
	List<int> _levelList = new List<int>();
	List<MakeItemTableData> _makeItemDataList = new List<MakeItemTableData>();
	
	private GameObject _townObjectModel;
	
	public UILabel _label_TownObjectName;
	public UILabel _staticLabel_MakeTime;
	public UILabel _staticLabel_SaveItem;
	public UILabel _label_MakeTime;
	public UILabel _label_SaveCount;
	public UILabel _label_Defence;
	public UILabel _label_HP;
	
	public GameObject _townObjectModelDummy;
	public GameObject _makeItemSlotRes;
	
	public UITable[] _makeItemTables;
	public UILabel[] _makeItemTableLevelLabel;
	
	public UIDraggableCamera _draggableCamera;
	
	public UIToggle[] _tabToggle;
	
	public UIButton _immediateButton;
	public UIButton _upgradeButton;
	public UIButton _upgradeCancelButton;

	public UILabel _staticLabel_Upgrading;
	public UILabel _label_UpgradingTime;
	public UILabel _label_MakeListTitle;
	
	public UILabel _label_Tooltip;
	
	public UISprite[] _spritePlaceHeros;

	public UISprite[] _heroStar_1;
	public UISprite[] _heroStar_2;
	
	private int _lastShowMakeItemLevel;
	/// <summary>
	/// Table ID of the model now under _townObjectModelDummy. UpdateUI compares against it so the
	/// same model is not reloaded; it starts at 0, so the first UpdateUI loads a model unless the
	/// row's ID is 0.
	/// </summary>
	private int _lastUpdateTableID;
	
	public UISprite _fiiledSprite_SavePoint;
	
	/// <summary>
	/// Makes Show call Localization once per component lifetime instead of on every opening.
	/// </summary>
	private bool _isFirstShow = true;
	
	public UILabel _txtHeroManage;
	public UILabel _txtObjDefense;
	public UILabel _txtObjHP;
	public UILabel _txtBtnUpgrade;
	public UILabel _txtBtnUpgradeImmediate;
	public UILabel _txtBtnUpgradeCancel;
	public UILabel _txtBtnUpgrading;
    public GameObject _itemMakeEventObj;

    public UILabel _label_MakeMaterielItem;
    public UISprite _sprite_MakeMaterielItem;
    public UILabel _staticlabel_ObjectInfoTitle;
    public UILabel _staticlabel_NowMakeCount;
    public UILabel _label_NowMakeCount;
    public UILabel _staticlabel_upgrade;
    public UILabel _label_upgrade_cost;
    public UISprite _upgrade_cost_sprite;
    public GameObject _upMateralSaveObj;
    public UISprite _saveMaterialIcon;
    public UILabel _staticLabel_SaveMaterial;
    public UILabel _label_SaveMaterial;
	#region FUNCTION
	
	/// <summary>
	/// Registers the singleton and deactivates the panel at load; it stays hidden until Show
	/// activates it.
	/// </summary>
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Because Awake deactivated the object, this runs on the first activation, which is the first
	/// Show.
	/// </summary>
	void Start()
	{
		_uiObj.SetActive(true);
        
	}
	
	/// <summary>
	/// Each label gets the localized string for its key. A label keeps its scene text when it is
	/// unassigned or when the lookup returns null or empty.
	/// </summary>
	void Localization()
	{
		string localizeMessage = "";
		
		localizeMessage = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage");
		if(_txtHeroManage != null && !string.IsNullOrEmpty(localizeMessage))
			_txtHeroManage.text = localizeMessage;
		
		localizeMessage = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Before_Defence");
		if(_txtObjDefense != null && !string.IsNullOrEmpty(localizeMessage))
			_txtObjDefense.text = localizeMessage;
		
		localizeMessage = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Before_HP");
		if(_txtObjHP != null && !string.IsNullOrEmpty(localizeMessage))
			_txtObjHP.text = localizeMessage;
		
		localizeMessage = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgradeImmediate");
		if(_txtBtnUpgradeImmediate != null && !string.IsNullOrEmpty(localizeMessage))
			_txtBtnUpgradeImmediate.text = localizeMessage;
		
		localizeMessage = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrading");
		// Appends an ellipsis, so a lookup of "Upgrading" would show "Upgrading...".
		if(_txtBtnUpgrading != null && !string.IsNullOrEmpty(localizeMessage))
			_txtBtnUpgrading.text = string.Format("{0}...", localizeMessage);



        localizeMessage = InGameMessageTable.GetPropertyFromLanguage("_label_TownInfoUI_Title");
        if (_staticlabel_ObjectInfoTitle != null && !string.IsNullOrEmpty(localizeMessage))
            _staticlabel_ObjectInfoTitle.text = localizeMessage;

        localizeMessage = InGameMessageTable.GetPropertyFromLanguage("TownObjectInfo_NowMakeCount");
        if (_staticlabel_NowMakeCount != null && !string.IsNullOrEmpty(localizeMessage))
            _staticlabel_NowMakeCount.text = localizeMessage;


        localizeMessage = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrade");
        if (_staticlabel_upgrade != null && !string.IsNullOrEmpty(localizeMessage))
            _staticlabel_upgrade.text = localizeMessage;

        localizeMessage = InGameMessageTable.GetPropertyFromLanguage("TxtTownGateInfoUpgradeCancle");
        if (_txtBtnUpgradeCancel != null && !string.IsNullOrEmpty(localizeMessage))
            _txtBtnUpgradeCancel.text = localizeMessage;


        localizeMessage = InGameMessageTable.GetPropertyFromLanguage("static_label_save_material");
        if (_staticLabel_SaveMaterial != null && !string.IsNullOrEmpty(localizeMessage))
            _staticLabel_SaveMaterial.text = localizeMessage;
	}
	
	
	void OnEnable()
	{
	}
	
	/// <summary>
	/// Closes this panel and the castle and gate info panels, then returns the top bar and the town
	/// lobby to their lobby state.
	/// </summary>
	public void Hide()
	{
        TownCastleInfoUI.Instance.gameObject.SetActive(false);
        TownGateInfoUI.Instance.gameObject.SetActive(false);

        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
        CastleLobbyUI.Instance.TownLobbyUIObjectShow();
        CastleLobbyUI.Instance.TownSceneLoadComplete();        

        gameObject.SetActive(false);		
	}
	
	public void Show(TownObjectInfo info)
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
        // The event marker is set on every Show, so it reflects the event state at opening time
        // rather than at first build.
        if (UserInfo.Instance.IsActiveEvent(EventID.kMakeItemUp))
        {
            _itemMakeEventObj.SetActive(true);
        }
        else
        {
            _itemMakeEventObj.SetActive(false);
        }
		
		gameObject.SetActive(true);
		
		// _info must be set before UpdateTopInfo and UpdateUI read it. The top bar state is
		// changed first because UpdateTopInfo sets the title only while that state is
		// kTownObjectInfo.
		_info = info;

        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownObjectInfo);
        UpdateTopInfo();
		UpdateUI();
		
		UpdateMakeItemTable();
	}


    /// <summary>
    /// Sets the top bar title only while the top bar is in the town-object state, so a call made
    /// while another screen owns the bar leaves its title alone.
    /// </summary>
    public void UpdateTopInfo()
    {
        if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kTownObjectInfo)
        {
            TopInfoUI.Instance.SetTitleLabel(_info.tableData.name);            
        }        
    }
	void UpdateMakeItemTable()
	{
	}
	
	/// <summary>
	/// Swaps in fresh data and redraws without touching the top bar or localization, for refreshes
	/// while the panel is already open.
	/// </summary>
	public void UpdateInfo(TownObjectInfo info)
	{
		_info = info;
		
		UpdateUI();
	}
	
	/// <summary>
	/// Writes the remaining time through GameUtil.GetTimeString while it is positive. At zero or
	/// below the label is hidden and its old text is left in place.
	/// </summary>
	public void UpdateUpgradeTime()
	{
		if(_info.build_end_time_seconds > 0)
		{
			_label_UpgradingTime.text = GameUtil.GetTimeString(_info.build_end_time_seconds);
		}
		
		_label_UpgradingTime.gameObject.SetActive(_info.build_end_time_seconds > 0);
	}
	
	/// <summary>
	/// When _info or its table data is null nothing is redrawn, and the previous contents stay on
	/// screen.
	/// </summary>
	public void UpdateUI()
	{
		if(_info != null && _info.tableData != null)
		{
			// A positive build_end_time_seconds means an upgrade is running: the timer, finish-now
			// and cancel controls show, and the upgrade button hides.
			if(_info.build_end_time_seconds > 0)
			{
				_staticLabel_Upgrading.gameObject.SetActive(true);
				_label_UpgradingTime.gameObject.SetActive(true);
				_immediateButton.gameObject.SetActive(true);
				_upgradeCancelButton.gameObject.SetActive(true);
				_upgradeButton.gameObject.SetActive(false);
			}
			else
			{
				_staticLabel_Upgrading.gameObject.SetActive(false);
				_label_UpgradingTime.gameObject.SetActive(false);
				_immediateButton.gameObject.SetActive(false);
				_upgradeCancelButton.gameObject.SetActive(false);						
				
				// A HighRankID of 0 marks a building with no higher grade, so the upgrade button
				// stays hidden.
				if(_info.tableData.HighRankID != 0)
				{
					_upgradeButton.gameObject.SetActive(true);
				}
				else
				{
					_upgradeButton.gameObject.SetActive(false);
				}


                if (_upgradeButton.gameObject.activeSelf)
                {
                    // Upgrading needs a saved castle level above the building's grade. Otherwise
                    // the button is greyed, its collider is disabled so clicks are ignored, and
                    // its text names the next castle level: with castle 3 and grade 3 it shows the
                    // need-upgrade text with 4, and castle 4 enables the button.
                    if (CastleLobbyUI.Instance.SaveCastleLeve > _info.tableData.Grade)
                    {
                        _upgradeButton.GetComponent<UISprite>().color = Color.white;
                        _upgradeButton.GetComponent<BoxCollider>().enabled = true;
                        _txtBtnUpgrade.text = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrade");
                        
                        _txtBtnUpgrade.alpha = 1.0f;
                    }
                    else
                    {
                        _upgradeButton.GetComponent<UISprite>().color = Color.gray;
                        _upgradeButton.GetComponent<BoxCollider>().enabled = false;
                        _txtBtnUpgrade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("txt_town_object_need_upgrade"), CastleLobbyUI.Instance.SaveCastleLeve  +1);
                        
                        _txtBtnUpgrade.alpha = 0.6f;
                    }
                }
			}
			
			
			// Shows stored points over the cap and fills the gauge by the same ratio; for example,
			// 150 of 600 shows "150/600" and a fill of 0.25.
			_label_SaveCount.text = string.Format("{0}/{1}", _info.save_point, _info.tableData.MaxKeep);
			
			_fiiledSprite_SavePoint.fillAmount = (float)_info.save_point/(float)_info.tableData.MaxKeep;


            // Each multiplier starts at 1. Each matching guild buff changes it by persent / 10000:
            // defence and HP go up, and the production cycle goes down. For example, a defence
            // buff with persent 1500 gives 1.15, and a production buff with persent 1000 gives
            // 0.9.
            float percentDefenceBuff             = 1.0f;
            float percentMaxHPBuffB              = 1.0f;
            float percentProductionCycleBuff     = 1.0f;

            // Buffs apply only with a non-empty guild_id and guild skill data that has a buff
            // array; otherwise all three multipliers stay at 1.
            if (string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) == false && UserInfo.Instance.Guild_Skill != null &&
                    UserInfo.Instance.Guild_Skill.guildBuff != null)
            {
                for (int i = 0; i < UserInfo.Instance.Guild_Skill.guildBuff.Length; ++i)
                {
                    if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_DEFENCE_RATE)
                    {
                        percentDefenceBuff += (float)UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000.0f;
                    }
                    
                    if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_MAXHP_RATE)
                    {
                        percentMaxHPBuffB += (float)UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000.0f;
                    }
                    
                     if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_PRODUCTION_RATE)
                     {
                         percentProductionCycleBuff -= (float)UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000.0f;
                     }
                }
            }


            // Rounded up after buffing: Defense 101 at 1.15 gives 116.15 and shows 117.
            _label_Defence.text = string.Format("{0}", Mathf.CeilToInt(_info.tableData.Defense * percentDefenceBuff));

            _label_HP.text = string.Format("{0}", Mathf.CeilToInt(_info.tableData.HP * percentMaxHPBuffB));

			_label_TownObjectName.text = string.Format("LV.{0} {1}", _info.tableData.Grade, _info.tableData.Name);

			// When MakeItem has no item row, the whole production and cost block is skipped and
			// keeps its previous text.
			_makeItemData = ItemTable.GetProperty(_info.tableData.MakeItem);

			
			if(_makeItemData != null)
			{
                _label_MakeMaterielItem.text = _makeItemData.Name;
                _sprite_MakeMaterielItem.spriteName = _makeItemData.IconID;

                _staticLabel_MakeTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_staticLabel_MakeTime"), GetTownObjectTypeString(_info.tableData.TownObjectType));
                _staticLabel_SaveItem.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_staticLabel_SaveItem"), GetTownObjectTypeString(_info.tableData.TownObjectType));

                // MakeCycle is divided by 100, scaled by the production multiplier and rounded up.
                // MakeCount 5, MakeCycle 6000 and a multiplier of 0.9 show "5 / 54" followed by
                // the localized seconds suffix.
                _label_MakeTime.text = string.Format("{0} / {1}{2}", _info.tableData.MakeCount, Mathf.CeilToInt(_info.tableData.MakeCycle / 100.0f * percentProductionCycleBuff), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second"));
				_label_NowMakeCount.text = string.Format("{0} / {1}", _info.current_make_point, _info.tableData.MakeKeep);
			
                _label_upgrade_cost.text = _info.tableData.UpMoneyCount.ToString("N0");

                // Looks up the upgrade currency's item by UpMoneyID. When the item exists, its
                // icon is shown on the cost and on the saved-material panel, whose count comes
                // from the building that produces that item.
                ItemTableData itemTableData = ItemTable.GetProperty(_info.tableData.UpMoneyID);

                if (itemTableData != null)
                {
                     _upgrade_cost_sprite.gameObject.SetActive(true);
                    _upgrade_cost_sprite.spriteName = itemTableData.IconID;


                    _upMateralSaveObj.SetActive(true);
                    _saveMaterialIcon.spriteName = itemTableData.IconID;
                    TownObjectInfo townobj = TownInfo.Instance.GetTownObjectFromMakePoint(_info.tableData.UpMoneyID);
                    
                    // If no building produces that item, the saved-material count keeps its
                    // previous text.
                    if (townobj != null)
                    {
                        _label_SaveMaterial.text = townobj.save_point.ToString("N0");
                    }
                }
                else
                {
                       _upgrade_cost_sprite.gameObject.SetActive(false);
                    _upMateralSaveObj.SetActive(false);
                }

                itemTableData = null;
			}
			
			// The model is rebuilt only when a different table row is shown, such as on first show
			// or after stepping to another building.
			if(_lastUpdateTableID != _info.tableData.ID)
			{
				// The prefab path is the town objects folder followed by the row's DataCode. The
				// old instance is destroyed first so that only one model sits under the dummy.
				string path = String.Format("{0}{1}","Resources/Arts/Town/Objects/", _info.tableData.DataCode);
				
				if(_townObjectModel != null)
					Destroy(_townObjectModel);
	
				_townObjectModel = ResourceManager.Instance.RetrieveObject<GameObject>(path);
				// AddChild instantiates the retrieved prefab under the dummy. From here the field
				// holds that instance rather than the prefab, and it is what Destroy removes on
				// the next rebuild.
				_townObjectModel = NGUITools.AddChild(_townObjectModelDummy, _townObjectModel);
				
				_townObjectModel.transform.localScale = new Vector3(_info.tableData.UIScale, _info.tableData.UIScale, _info.tableData.UIScale);
				UICharacter character = _townObjectModel.AddComponent<UICharacter>();
				
				// The model and all of its children move to the Character layer, and the particles
				// are scaled by the same UIScale as the transform.
				character.gameObject.layer = LayerMask.NameToLayer("Character");
				NGUITools.SetChildLayer(character.transform, LayerMask.NameToLayer("Character"));
				
				character.SetParticleScale(_info.tableData.UIScale);
				
				character.animation.Play("idle");
				
				_lastUpdateTableID = _info.tableData.ID;
			}
			
			UpdateMakeItemTable();
			UpdateUpgradeTime();
    		UpdatePlaceHero();
		}
	}
	
	/// <summary>
	/// Sends the save request only when produced points are waiting (current_make_point above 0)
	/// and otherwise does nothing. The request carries a one-element uid array holding just this
	/// building, and ConnectUI is shown while the reply is pending.
	/// </summary>
	public void SavePoint()
	{
		if(_info.current_make_point>0)
		{
			CPacket packet = new CPacket();
			C2S_Town_Object_SavePoint reqPacket = new C2S_Town_Object_SavePoint();
			reqPacket.uid = new int[1];
			reqPacket.uid[0] = _info.uid;
			
			packet.AddBsonPacket<C2S_Town_Object_SavePoint>(reqPacket, PacketType.Town_Object_SavePoint);
			
			ClientSocket.Instance.SendPacketWaitRequest(packet);
			
			ConnectUI.Instance.Show();
		}
		
	}
	public void Protuction()
	{
	}
	
	/// <summary>
	/// Repeats the castle-level check from UpdateUI, so a call that bypasses the disabled button
	/// still opens nothing when the castle level is not above the grade.
	/// </summary>
	public void Upgrade()
	{
		if(CastleLobbyUI.Instance.SaveCastleLeve <= _info.tableData.Grade)
            return;

        TownObjectUpgradeUI.Instance.Show(_info);
	}
	
	/// <summary>
	/// The jewel cost scales with the share of upgrade time left: remaining seconds over
	/// UpTime/100, times UpJewelCount, rounded up. With 1800 seconds left, UpTime 360000 and
	/// UpJewelCount 100, that is 1800 / 3600 * 100 = 50.
	/// </summary>
	public void UpgradeImmediateClick()
	{
		int cost = 0;
		
		cost = (int)Math.Ceiling(_info.build_end_time_seconds/(_info.tableData.UpTime/100.0f) *_info.tableData.UpJewelCount);
		
		// The method name string passed here must match SendUpgradeImmediate below.
		MessageBoxUI.Instance.PushMessageBox(String.Format(InGameMessageTable.GetPropertyFromLanguage("TownObjectImmediateInfo"), cost),gameObject, "SendUpgradeImmediate", InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Immediate"));
	}
	
	/// <summary>
	/// Sends only the building uid, not the displayed cost, and shows ConnectUI while waiting for
	/// the reply.
	/// </summary>
	void SendUpgradeImmediate()
	{
		CPacket packet = new CPacket();
		C2S_ImmediateUpgradeTownObject reqPacket = new C2S_ImmediateUpgradeTownObject();
		
		reqPacket.uid = _info.uid;
		
		packet.AddBsonPacket<C2S_ImmediateUpgradeTownObject>(reqPacket, PacketType.Town_Object_Upgrade_Cash);
		
		ClientSocket.Instance.SendPacketWaitRequest(packet);
		ConnectUI.Instance.Show();
	}
	
	public void UpgradeCancelClick()
	{
		// The method name string passed here must match SendUpgradeCancel below.
		MessageBoxUI.Instance.PushMessageBox(String.Format(InGameMessageTable.GetPropertyFromLanguage("TownObjectUpgradeCancelInfo")),gameObject, "SendUpgradeCancel", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
	}
	
	/// <summary>
	/// Sends only the building uid and shows ConnectUI while waiting for the reply.
	/// </summary>
	void SendUpgradeCancel()
	{
		CPacket packet = new CPacket();
		C2S_TownObjectUpgradeCancel reqPacket = new C2S_TownObjectUpgradeCancel();
		
		reqPacket.uid = _info.uid;
		
		packet.AddBsonPacket<C2S_TownObjectUpgradeCancel>(reqPacket, PacketType.Town_Object_Upgrade_Cancel);
		
		ClientSocket.Instance.SendPacketWaitRequest(packet);
		ConnectUI.Instance.Show();
	}

	/// <summary>
	/// Stops any running copy before starting a new one, so repeated clicks leave one coroutine.
	/// The string form of StopCoroutine only stops coroutines started by name, which is why both
	/// calls use the name.
	/// </summary>
	public void OnClickPetPlace()
	{
		StopCoroutine("WaitTeamManagementData");
        StartCoroutine("WaitTeamManagementData", _info.uid);
	}


	/// <summary>
	/// Requests the hero, equipment and item inventories in turn, each only after the previous one
	/// reports IsUpdate, and polls every 0.1 seconds before asking ManagementUI to add the
	/// formation screen.
	/// </summary>
	IEnumerator WaitTeamManagementData(int heroUid)
	{
		if(HeroInven.Instance != null && EquipInven.Instance != null && ItemInven.Instance != null)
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

			if(ManagementUI.Instance != null)
			{
				ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kFormationManageUI);
				gameObject.SetActive(false);
			}
		}
		
		while(FormationManageUI.Instance.gameObject.activeSelf == false)
		{
			yield return new WaitForSeconds(0.1f);
		}

		if(ManagementUI.Instance != null && FormationManageUI.Instance != null && HeroInven.Instance != null && _info != null)
		{
			FormationManageUI.Instance._tglFormationBtns[3].value = true;

			HeroInven.PlacementEnum placeType = HeroInven.Instance.GetTypeFromBuildingUid(_info.uid);
			
			// Castle and Smith both select defence toggle 0, Elixir, Leather and Mine select
			// toggles 1 to 3, Attribute selects 4, and any other placement type leaves the toggles
			// unchanged.
			switch(placeType)
			{
			case HeroInven.PlacementEnum.kCastle:
				FormationManageUI.Instance._tglDefenceTypes[0].value = true;
				break;
				
			case HeroInven.PlacementEnum.kAttribute:
				FormationManageUI.Instance._tglDefenceTypes[4].value = true;
				break;
				
			case HeroInven.PlacementEnum.kElixir:
				FormationManageUI.Instance._tglDefenceTypes[1].value = true;
				break;
				
			case HeroInven.PlacementEnum.kLeather:
				FormationManageUI.Instance._tglDefenceTypes[2].value = true;
				break;
				
			case HeroInven.PlacementEnum.kMine:
				FormationManageUI.Instance._tglDefenceTypes[3].value = true;
				break;
				
			case HeroInven.PlacementEnum.kSmith:
				FormationManageUI.Instance._tglDefenceTypes[0].value = true;
				break;
			}
		}
		
		CastleLobbyUI.Instance.Hide();
	}

	/// <summary>
	/// Fills the slot icons from the heroes placed at this building's placement type. Slot 0 uses
	/// _heroStar_1 and every other slot uses _heroStar_2, lighting as many stars as the hero's
	/// Grade, so Grade 3 shows stars 0 to 2. A uid of 0 or below, or an unknown hero, blanks the
	/// icon and its stars. Uids beyond the slot array are ignored, and slots beyond the returned
	/// array are left untouched.
	/// </summary>
	void UpdatePlaceHero()
	{
		if(HeroInven.Instance != null && _spritePlaceHeros != null)
		{
			HeroInven.PlacementEnum placeType = HeroInven.Instance.GetTypeFromBuildingUid(_info.uid);
			int[] heroUids = HeroInven.Instance.GetPlaceHerosFromType(placeType);
			HeroInfo heroInfo;
			
			for(int i=0; i<heroUids.Length; ++i)
			{
				if(i<_spritePlaceHeros.Length && _spritePlaceHeros[i] != null)
				{
					if(0 < heroUids[i])
					{
						heroInfo = HeroInven.Instance.GetHeroInfo(heroUids[i]);
						
						if(heroInfo != null)
						{
							_spritePlaceHeros[i].spriteName = heroInfo.tableData.IconID;

							if(i == 0)
							{
								for(int j=0; j<_heroStar_1.Length; ++j)
								{
									_heroStar_1[j].gameObject.SetActive(heroInfo.tableData.Grade > j);
								}
							}
							else
							{
								for(int j=0; j<_heroStar_2.Length; ++j)
								{
									_heroStar_2[j].gameObject.SetActive(heroInfo.tableData.Grade > j);
								}
							}
						}
						else
						{
							_spritePlaceHeros[i].spriteName = string.Empty;

							if(i == 0)
							{
								for(int j=0; j<_heroStar_1.Length; ++j)
								{
									_heroStar_1[j].gameObject.SetActive(false);
								}
							}
							else
							{
								for(int j=0; j<_heroStar_2.Length; ++j)
								{
									_heroStar_2[j].gameObject.SetActive(false);
								}
							}
						}
					}
					else
					{
						_spritePlaceHeros[i].spriteName = string.Empty;

						if(i == 0)
						{
							for(int j=0; j<_heroStar_1.Length; ++j)
							{
								_heroStar_1[j].gameObject.SetActive(false);
							}
						}
						else
						{
							for(int j=0; j<_heroStar_2.Length; ++j)
							{
								_heroStar_2[j].gameObject.SetActive(false);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the localized name for the five listed make types and an empty string for any other
	/// value.
	/// </summary>
	public static string GetMakeTypeString(MakeItemTypeEnum makeType)
	{
		switch(makeType)
		{
		case MakeItemTypeEnum.kAccessory :
			return InGameMessageTable.GetPropertyFromLanguage("MakeType_kAccessory");
		case MakeItemTypeEnum.kArmor :
			return InGameMessageTable.GetPropertyFromLanguage("MakeType_kArmor");
		case MakeItemTypeEnum.kAttribute :
			return InGameMessageTable.GetPropertyFromLanguage("MakeType_kAttribute");
		case MakeItemTypeEnum.kBuff :
			return InGameMessageTable.GetPropertyFromLanguage("MakeType_kBuff");
		case MakeItemTypeEnum.kWeapon :
			return InGameMessageTable.GetPropertyFromLanguage("MakeType_kWeapon");
		default :
			return string.Empty;
		}
	}

	/// <summary>
	/// Supplies the type word inserted into the make-time and save-item label formats; unlisted
	/// types give an empty string.
	/// </summary>
	public static string GetTownObjectTypeString(TownObjectTypeEnum objType)
	{
		switch(objType)
		{
		case TownObjectTypeEnum.kTree :
			return InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kTree");
		case TownObjectTypeEnum.kSkin :
			return InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kSkin");
		case TownObjectTypeEnum.kMine :
			return InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kMine");
		case TownObjectTypeEnum.kMagic :
			return InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kMagic");
		case TownObjectTypeEnum.kForge :
			return InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kForge");
		default :
			return string.Empty;
		}
	}

	/// <summary>
	/// Steps to the next building type by enum arithmetic; landing on kCastle wraps to kTree. If no
	/// building of the new type exists, the panel stays on the current one.
	/// </summary>
	public void OnNextButtonClick()
	{
		TownObjectTypeEnum selType = _info.tableData.TownObjectType;

		selType = selType + 1;

		if(selType == TownObjectTypeEnum.kCastle)
		{
			selType = TownObjectTypeEnum.kTree;
		}
		
		TownObjectInfo onwer = TownInfo.Instance.GetTownObjectFromType(selType);
		
		if(onwer != null)
		{
			Show(onwer);
		}
	}

	/// <summary>
	/// Steps back one type, and landing on enum value 0 wraps to kForge. If no building of that
	/// type exists, nothing changes.
	/// </summary>
	public void OnPrevButtonClick()
	{
		TownObjectTypeEnum selType = _info.tableData.TownObjectType;

		selType = selType - 1;
		
		if(selType == 0)
		{
			selType = TownObjectTypeEnum.kForge;
		}


		TownObjectInfo onwer = TownInfo.Instance.GetTownObjectFromType(selType);
		
		if(onwer != null)
		{
			Show(onwer);
		}
	}

	/// <summary>
	/// Shows only the make-item table whose tab toggle is on, and resets the draggable camera and
	/// repositions that table. _makeItemTables needs at least as many entries as _tabToggle.
	/// </summary>
	public void OnSelectTab()
	{
		for(int i=0; i<_tabToggle.Length; ++i)
		{
			_makeItemTables[i].gameObject.SetActive(_tabToggle[i].value);

			if(_tabToggle[i].value)
			{
				_draggableCamera.gameObject.transform.localPosition = new Vector3(2000, 0, 0);
				_draggableCamera.Scroll(0.0f);

				_makeItemTables[i].Reposition();
			}
		}
	}
	
	/// <summary>
	/// Closing goes through the top bar's back button rather than calling Hide directly.
	/// </summary>
	public void OnCloseButtonClick()
	{
		if(TopInfoUI.Instance != null)
		{
			TopInfoUI.Instance.OnBackButtonClick();
		}
	}

	#endregion
	
	/// <summary>
	/// Toggles the model's parent object independently of the panel itself.
	/// </summary>
	public void DummyObjSetActive(bool isbool)
	{
		_townObjectModelDummy.SetActive(isbool);
	}
}
