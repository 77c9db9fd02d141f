/*
 * Shows an upgrade preview popup for a town object. Show reads the object's current table row and
 * the row its HighRankID points to, scales the stats by guild buffs, fills the before and after
 * labels, and spawns a preview model for each rank. While the popup is open, it hides the gate
 * info popup and the dummy objects of the object and castle info popups, and Hide turns those
 * dummies back on. The upgrade button checks the cost, sends the request and closes the popup,
 * while cancel only closes it.
 */
using UnityEngine;

public class TownObjectUpgradeUI : MonoBehaviour {
	
	// static 변수
	
	public static TownObjectUpgradeUI Instance;
	
	// 일반 변수
	
	public GameObject _uiObj;
	
	public UILabel _label_Title; 		
        
    public GameObject _before_dummy;
	
	public UILabel _staticLabel_Before_Defence;
	public UILabel _staticLabel_Before_HP;
	public UILabel _staticLabel_Before_MakeItemCount;
	public UILabel _staticLabel_Before_SaveItemCount;
	
	public UILabel _label_Before_Defence;             
	public UILabel _label_Before_HP;
	public UILabel _label_Before_MakeItemCount;
	public UILabel _label_Before_SaveItemCount;
	public UILabel _label_Before_Level;
	
    public GameObject _after_dummy;
	
	public UILabel _label_After_Defence;
	public UILabel _label_After_HP;
	public UILabel _label_After_MakeItemCount;
	public UILabel _label_After_SaveItemCount;
	public UILabel _label_After_Level;
	
	public UILabel _staticLabel_TownObjectUpgrade;		// 시설 업그레이드
	public UILabel _staticLabel_UpgradeTime;
	public UILabel _staticLabel_NeedGold;
	
	public UILabel _label_UpgradeTime;
	public UISprite _needGold_Sprite;
	public UILabel _label_NeedGold;
	
	public UILabel _staticLabel_Cancel;					// 취소
	public UILabel _staticLabel_Upgrade;					// 강화
	

	// private 변수

    private GameObject _bofore_Obj;
    private GameObject _after_Obj;
	
	/// <summary>
	/// Assigned at the start of Show, before any check, and read by both click handlers.
	/// </summary>
	private TownObjectInfo _info;

    /// <summary>
    /// Makes Localization run only on the first Show call.
    /// </summary>
    private bool _isFirstShow = true;

	// MonoBehaviour

	void Awake() {
		TownObjectUpgradeUI.Instance = this;
		
		// Deactivates this object right away and also runs Hide's side effect of turning the info
		// popups' dummies on.
		this.Hide();
	}
	
	void OnEnable() {
	}
	
	void Start() {
		// Because Awake deactivated this object, Start runs only once it is first activated, which
		// is in Show.
		_uiObj.SetActive(true);
	}
	
	void Localization() {
		_staticLabel_Before_Defence.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Before_Defence");
		_staticLabel_Before_HP.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Before_HP");
		_staticLabel_Before_MakeItemCount.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Before_MakeItemCount");
		_staticLabel_Before_SaveItemCount.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Before_SaveItemCount");
		_staticLabel_TownObjectUpgrade.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownObjectUpgrade");
		_staticLabel_UpgradeTime.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_UpgradeTime");
		// The first four keys match their field names, but this one and the next two use other
		// keys.
		_staticLabel_NeedGold.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Upgrade_Gold");
		_staticLabel_Cancel.text = InGameMessageTable.GetPropertyFromLanguage("Cancel");
		_staticLabel_Upgrade.text = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrade");
	}
	
	// public 함수
	
	public void Show(TownObjectInfo objInfo) {
        if (_isFirstShow)
        {
            this.Localization();
            _isFirstShow = false;
        }

        _info = objInfo;

		TownObjectTableData currTableData = objInfo.tableData;
		TownObjectTableData nextTableData = Table<TownObjectTableData>.GetProperty(currTableData.HighRankID);
		
		// With no row for the next rank, such as at the top grade, nothing is shown, though _info
		// is already replaced.
		if (currTableData != null && nextTableData != null) {
			this.gameObject.SetActive(true);

			// Rates start at 1 and gain persent/10000 per matching buff, so persent 500 adds 0.05.
			// Production and speed rates drop instead, so 500 gives 0.95, which shortens the cycle
			// and the upgrade time. Several buffs of one type add up.
			float guildSkillDefenceRate = 1f;
			float guildSkillMaxHPRate = 1f;
			float guildSkillProductionRate = 1f;
			float guildSkillSpeedRate = 1f;

			// Buffs count only with a non-empty guild_id and both Guild_Skill and guildBuff
			// present.
			if (!string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) &&
			    UserInfo.Instance.Guild_Skill != null &&
			    UserInfo.Instance.Guild_Skill.guildBuff != null) {
				for (int i = 0; i < UserInfo.Instance.Guild_Skill.guildBuff.Length; ++i) {
					if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_DEFENCE_RATE) {
						guildSkillDefenceRate += UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000f;
					}

					if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_MAXHP_RATE) {
						guildSkillMaxHPRate += UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000f;
					}

					if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_PRODUCTION_RATE) {
						guildSkillProductionRate -= UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000f;
					}

					if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_SPEED_RATE) {
						guildSkillSpeedRate -= UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000f;
					}
				}
			}
			
			_label_Title.text = string.Format("{0} LV.{1}", currTableData.Name, currTableData.Grade);
			
			// CeilToInt rounds up, so 101 × 1.05 = 106.05 shows as 107.
			_label_Before_Defence.text = Mathf.CeilToInt(currTableData.Defense * guildSkillDefenceRate).ToString();
			_label_Before_HP.text = Mathf.CeilToInt(currTableData.HP * guildSkillMaxHPRate).ToString();
			// MakeCycle is divided by 100 before the seconds label is added, so 3000 at rate 0.95
			// gives 30 × 0.95 = 28.5, shown as 29.
			_label_Before_MakeItemCount.text = string.Format("{0} / {1}{2}", 
			                                            	currTableData.MakeCount, 
			                                            	Mathf.CeilToInt(currTableData.MakeCycle / 100f * guildSkillProductionRate),
			                                            	InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second"));
			_label_Before_SaveItemCount.text = currTableData.MaxKeep.ToString("#,##0");
			_label_Before_Level.text = string.Format("Lv{0}", currTableData.Grade);
			
			// The cost icon comes from the item row that UpMoneyID names.
			_needGold_Sprite.spriteName = Table<ItemTableData>.GetProperty(currTableData.UpMoneyID).IconID;
            // Unlike the stats, the time is truncated by the int cast, not rounded up, so UpTime
            // 12345 at rate 1 gives 123.45 and 123 is passed on.
            _label_UpgradeTime.text = GameUtil.GetTimeString((int)(currTableData.UpTime / 100f * guildSkillSpeedRate));
			_label_NeedGold.text = currTableData.UpMoneyCount.ToString("#,##0");

            string prefabName = string.Format("{0}{1}", "Resources/Arts/Town/Objects/", currTableData.DataCode);
            // The old model is destroyed first, so repeated Show calls keep at most one model on
            // each side.
            if (_bofore_Obj != null) {
                Destroy(_bofore_Obj);
            }
            // RetrieveObject yields the prefab, and AddChild instantiates it under the dummy,
            // after which the field holds the instance.
            _bofore_Obj = ResourceManager.Instance.RetrieveObject<GameObject>(prefabName);
            _bofore_Obj = NGUITools.AddChild(_before_dummy, _bofore_Obj);
            _bofore_Obj.transform.localScale = new Vector3(currTableData.UIScale, currTableData.UIScale, currTableData.UIScale);

            UICharacter uiCharacter = _bofore_Obj.AddComponent<UICharacter>();
            // The root and all its children go to the Popup layer, and the particle scale matches
            // the model's UIScale.
            uiCharacter.gameObject.layer = LayerMask.NameToLayer("Popup");
            NGUITools.SetChildLayer(uiCharacter.transform, LayerMask.NameToLayer("Popup"));
            uiCharacter.SetParticleScale(currTableData.UIScale);
            uiCharacter.animation.Play("idle");

            // This NGUI color tag turns the after values green. In the make-count text, "[-]" ends
            // the color after the count, so the cycle keeps the default color.
            string labelColorString = "[77d75d]";
            _label_After_Defence.text = string.Format(labelColorString + "{0}", Mathf.CeilToInt(nextTableData.Defense * guildSkillDefenceRate));
			_label_After_HP.text = string.Format(labelColorString + "{0}", Mathf.CeilToInt(nextTableData.HP * guildSkillMaxHPRate));
			_label_After_MakeItemCount.text = string.Format(labelColorString + "{0}[-] / {1}{2}", 
			                                            	nextTableData.MakeCount, 
			                                            	Mathf.CeilToInt(nextTableData.MakeCycle / 100f * guildSkillProductionRate),
			                                            	InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second"));
			_label_After_SaveItemCount.text = string.Format(labelColorString + "{0}", nextTableData.MaxKeep.ToString("#,##0"));
			_label_After_Level.text = string.Format("Lv{0}", nextTableData.Grade);

            // Gate types hide the gate info popup here, and both click handlers show it again with
            // that popup's own stored _info.
            if (_info.tableData.TownObjectType == TownObjectTypeEnum.kGate1 ||
               _info.tableData.TownObjectType == TownObjectTypeEnum.kGate2 ||
               _info.tableData.TownObjectType == TownObjectTypeEnum.kGate3 ||
               _info.tableData.TownObjectType == TownObjectTypeEnum.kGate4) {
                TownGateInfoUI.Instance.Hide();
            }

            // The info popups' dummy objects stay off while this popup is open, and Hide turns
            // them back on. The null checks allow for those popups not existing.
            if (TownObjectInfoUI.Instance != null) {
                TownObjectInfoUI.Instance.DummyObjSetActive(false);            
            }

            if (TownCastleInfoUI.Instance != null) {
                TownCastleInfoUI.Instance.DummyObjSetActive(false);
            }
            	
            // The same steps as the before model, using the next rank's row and the after dummy.
            prefabName = string.Format("{0}{1}", "Resources/Arts/Town/Objects/", nextTableData.DataCode);
            if (_after_Obj != null) {
                Destroy(_after_Obj);
            }
            _after_Obj = ResourceManager.Instance.RetrieveObject<GameObject>(prefabName);
            _after_Obj = NGUITools.AddChild(_after_dummy, _after_Obj);
            _after_Obj.transform.localScale = new Vector3(nextTableData.UIScale, nextTableData.UIScale, nextTableData.UIScale);

            uiCharacter = _after_Obj.AddComponent<UICharacter>();
            uiCharacter.gameObject.layer = LayerMask.NameToLayer("Popup");
            NGUITools.SetChildLayer(uiCharacter.transform, LayerMask.NameToLayer("Popup"));
            uiCharacter.SetParticleScale(nextTableData.UIScale);
            uiCharacter.animation.Play("idle");
        }
    }

    public void Hide() {
        this.gameObject.SetActive(false);

        if (TownObjectInfoUI.Instance != null) {
            TownObjectInfoUI.Instance.DummyObjSetActive(true);
        }

        if (TownCastleInfoUI.Instance != null) {
            TownCastleInfoUI.Instance.DummyObjSetActive(true);
        }
	}
	
	// OnClick
	
	public void OnUpgradeClick() {
		// Looks up the town object whose make point matches the cost item and compares its
		// save_point with UpMoneyCount. If no such object is found, the check is skipped and the
		// request is still sent.
		TownObjectInfo needItemInfo = TownInfo.Instance.GetTownObjectFromMakePoint(_info.tableData.UpMoneyID);
		if(needItemInfo != null) {
			if(needItemInfo.save_point < _info.tableData.UpMoneyCount) {
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("label_TownUpgrade_NotEnough_Cost"));
				return;
			}
		}

		// The popup closes right after sending, without waiting for any reply.
		TownInfo.Instance.Send_C2S_UpgradeTownObject(_info.uid);
		
		this.Hide();

		if (_info.tableData.TownObjectType == TownObjectTypeEnum.kGate1 ||
			_info.tableData.TownObjectType == TownObjectTypeEnum.kGate2 ||
			_info.tableData.TownObjectType == TownObjectTypeEnum.kGate3 ||
			_info.tableData.TownObjectType == TownObjectTypeEnum.kGate4) {
			TownGateInfoUI.Instance.Show(TownGateInfoUI.Instance._info);
		}
	}
	
	public void OnCancelClick() {
		this.Hide();

		// Cancelling restores the gate info popup just like an upgrade does.
		if (_info.tableData.TownObjectType == TownObjectTypeEnum.kGate1 ||
			_info.tableData.TownObjectType == TownObjectTypeEnum.kGate2 ||
			_info.tableData.TownObjectType == TownObjectTypeEnum.kGate3 ||
			_info.tableData.TownObjectType == TownObjectTypeEnum.kGate4) {
			TownGateInfoUI.Instance.Show(TownGateInfoUI.Instance._info);
		}
	}
}
