/*
 * Runs the hero enchant screen. The player picks a base hero, fills up to five material slots from
 * a hero list, sees a preview of the resulting enchant step, stats and gold price, and then sends
 * the enchant request. Setup loads the base hero into the shared Criteria object and empties the
 * slots. AddMaterial and RemoveMaterial change a slot, then push the slot uids to the list and
 * call UpdateDescription, which rebuilds every preview total from the filled slots. OnClickEnchant
 * checks gold and asks for confirmation. OnClickEnchantConfirm records the before-state and sends
 * the request, and OnAfterEnchant plays the result animation on success or turns the result code
 * into a ClientError message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Single enchant screen under ManagementUI. AwakeUI publishes it as Instance. Setup must have run
/// before materials are added or removed, because those paths read _baseCard and the slot cards
/// that Setup creates.
/// </summary>
public class HeroEnchantUI : ManagementBase
{
	public static HeroEnchantUI Instance;
	public HeroListUI _heroListUI;
	public GameObject _heroCardPrefab;
	public GameObject _basePosition;
	/// <summary>
	/// Setup builds material cards only when this array has exactly five entries. With any other
	/// length, _materialCards stays null and the add and remove paths do nothing.
	/// </summary>
	public GameObject []_materialPositions;	
	/// <summary>
	/// Created once by the first Setup under _basePosition and reused by later calls. Its Uid is
	/// the base hero for every later step.
	/// </summary>
	private ManageHeroCard _baseCard;
	/// <summary>
	/// Five slot cards. A Uid of 0 marks an empty slot, and the add paths always fill the lowest
	/// empty index first.
	/// </summary>
	private ManageHeroCard []_materialCards;
	public UILabel _txtTitle;
	public UISprite _imgEnchantGauge;
	public UILabel _lblEnchantStep;
	public UILabel _lblEnchantPercent;
	public UILabel _txtEnchantStep;
	public UILabel _lblEnchantStepBefore;
	public UILabel _lblEnchantStepAfter;
	public UILabel _txtAttack;
	public UILabel _lblAttackBefore;
	public UILabel _lblAttackAfter;
	public UILabel _txtDefense;
	public UILabel _lblDefenseBefore;
	public UILabel _lblDefenseAfter;
	public UILabel _txtHealth;
	public UILabel _lblHealthBefore;
	public UILabel _lblHealthAfter;
	public UILabel _txtBtnEnchant;
	public UILabel _txtBtnEnchant2;
	public UILabel _lblBtnEnchantPrice;
	public UILabel _lblSkillLevelUp;
	public UIButton _btnEnchant;
	public Animation _aniEnchant;
	/// <summary>
	/// Shown for the whole of PlayEnchantAni and hidden again at its end.
	/// </summary>
	public GameObject _objAniEnchantPreventClick;
	public GameObject _obj_event;
	public UILabel _label_event_info;

	/// <summary>
	/// Registers this screen's manage type, its NGUI layer and the top-bar state it uses.
	/// </summary>
	private HeroEnchantUI() : base()
	{
		_manageType = ManagementUI.ManageType.kHeroEnchantUI;	
		_layerType = ManagementUI.LayerType.kNGUI;	
		_topInfoData = TopInfoUI.TopInfoUIState.kHeroEnchantUI;
	}

	/// <summary>
	/// The first ten values are numbered 0 to 9 implicitly. kServerPass and kServerError are pinned
	/// to 98 and 99, and 98 matches the server's result code for the same case.
	/// </summary>
	public enum ClientErrorEnum
	{
		kUnknown,
		kNoBaseHeroUID,
		kBaseHeroMax,
		kNoMaterialHero,
		kMaterialLock,
		kMaterialPlaced,
		kMaterialImmunity,
		kNoMoney,
		kEnchantImpossibleHero,
		kNoPopupUI,
		kServerPass = 98,
		kServerError = 99,
	}
	
	/// <summary>
	/// Shared state for one enchant session. Base* holds the chosen hero, Rise* and the counters
	/// hold the preview built from the slots, and Before* and skillList hold the snapshot taken at
	/// confirm for the result popup.
	/// </summary>
	private class Criteria
	{
		public int BaseGrade;
		public int BaseEnchantStep;
		public int BaseEnchantPoint;
		public int BaseEnchantNextPoint;
		public int BaseAttack;
		public int BaseDefense;
		public int BaseHP;
		public int AllPrice;
		public int MaterialCount;
		public int MaterialExp;
		public int RiseEnchantPoint;
		public int RiseEnchantNextPoint;
		public int RiseEnchantStep;
		/// <summary>
		/// The step whose price the next material is charged at. UpdateEnchantData adds that price
		/// and then moves this value to the newly reached step.
		/// </summary>
		public int preRiseEnchantStep;
		public int RiseAttack;
		public int RiseDefense;
		public int RiseHP;
		public int SkillUpCount;
		public int BeforeEnchantStep;
		public int BeforeEnchantPoint;
		public Dictionary<int,int> skillList =  new Dictionary<int, int>();
		
		public Criteria()
		{}
		
		/// <summary>
		/// Called at the start of every UpdateDescription so that totals are rebuilt from the slots
		/// rather than added to. Base* and Before* fields are left alone.
		/// </summary>
		public void ClearMaterialData()
		{
			MaterialCount = 0;
			MaterialExp = 0;
			RiseEnchantPoint = 0;
			RiseEnchantNextPoint = 0;
			RiseEnchantStep = 0;
			RiseAttack = 0;
			RiseDefense = 0;
			RiseHP = 0;
			SkillUpCount = 0;
			AllPrice = 0;
		}
		
		/// <summary>
		/// Resets only the confirm snapshot and leaves the preview totals untouched.
		/// </summary>
		public void ClearMaterialDataRef()
		{
			skillList.Clear();
			BeforeEnchantStep = 0;
			BeforeEnchantPoint = 0;
		}
	}
	private Criteria _criteria = null;
	
	private bool _isFirstShow = true;
	

	/// <summary>
	/// Keeps Instance pointing at the newest screen and creates Criteria once, before Setup or
	/// UpdateDescription can read it.
	/// </summary>
	public override void AwakeUI ()
	{
		if (HeroEnchantUI.Instance != null)
		{
			Destroy(this);
		}
		
		HeroEnchantUI.Instance = this;
		
		if (_criteria == null)
		{
			_criteria = new Criteria();
		}
	}

	/// <summary>
	/// Fills the static labels from the message table. The second button label copies the first, so
	/// both buttons show the same text.
	/// </summary>
	private void Localization()
	{
		if (_txtTitle != null) _txtTitle.text = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_txtTitle");		
		if (_txtEnchantStep != null) _txtEnchantStep.text = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_txtEnchantStep");		
		if (_txtAttack != null) _txtAttack.text = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_txtAttack");		
		if (_txtDefense != null) _txtDefense.text = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_txtDefense");		
		if (_txtHealth != null) _txtHealth.text = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_txtHealth");		
		if (_txtBtnEnchant != null && _txtBtnEnchant2 != null)
		{
			_txtBtnEnchant.text = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_txtBtnEnchant");
			_txtBtnEnchant2.text = _txtBtnEnchant.text;
		}				
	}

	/// <summary>
	/// Localizes on the first Show only. On every Show it also asks the event popup to send its
	/// request for the enchant screen.
	/// </summary>
	public override void Show ()
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		gameObject.SetActive( true);
		
		if( BigSizeEventPopupUI.Instance != null)
		{
			BigSizeEventPopupUI.Instance.Send_C2S_EventPopup( BigSizeEventPopupUI.EventPopupCallPlace.kHeroEnchant);
		}
	}

	public override void Hide ()
	{
		gameObject.SetActive( false);
		if( _heroListUI != null)
		{
			_heroListUI.Hide();
		}
	}
	
	/// <summary>
	/// Reloads the same base hero after the shop closes. Passing false empties the slots and
	/// rebuilds the list with ShowEnchant instead of RefreshEnchant.
	/// </summary>
	public override void AfterShop()
	{
		Setup(_baseCard.Uid, false);
	}

	/// <summary>
	/// Returns with nothing changed when uid is 0 or less, or when the hero or its table data is
	/// missing. Otherwise it creates the cards on first use, empties every slot, loads the base
	/// values, sets up the hero list and redraws the preview.
	/// </summary>
	public void Setup( int uid, bool isRefresh)
	{
		if( uid <= 0)
		{
			return;
		}
	
		HeroInfo baseHero = HeroInven.Instance.GetHeroInfo( uid);
		
		if( baseHero == null || baseHero.tableData == null)
		{
			return;
		}
		
		// The base card's collider is switched off, so it cannot be clicked.
		if( _baseCard == null && _heroCardPrefab != null && _basePosition != null)
		{
			GameObject baseCard_prefab = NGUITools.AddChild( _basePosition, _heroCardPrefab);
			if( baseCard_prefab != null)
			{
				_baseCard = baseCard_prefab.GetComponent<ManageHeroCard>();
				_baseCard.GetCollider.enabled = false;
			}
		}		
	
		// The first call builds the five slot cards, and later calls only empty them.
		if( _materialCards == null)
		{
			if( _heroCardPrefab != null && _materialPositions != null && _materialPositions.Length == 5)
			{
				_materialCards = new ManageHeroCard[5];
				for( int i = 0; i < 5; i++)
				{
					if( _materialPositions[i] != null)
					{
						GameObject materialCard_prefab = NGUITools.AddChild( _materialPositions[i], _heroCardPrefab);
						if( materialCard_prefab != null)
						{
							_materialCards[i] = materialCard_prefab.GetComponent<ManageHeroCard>();
							// Each slot gets its own card type, counted up from kHeroEnchantMaterial1 by the
							// slot index from 0 to 4.
							_materialCards[i]._heroCardType = (ManageHeroCard.HeroCardType)( i + (int)ManageHeroCard.HeroCardType.kHeroEnchantMaterial1);
							_materialCards[i].ClearUID();
							_materialCards[i].Hide();
						}
					}
				}				
			}
		}
		else
		{
			if( _materialPositions != null && _materialPositions.Length == 5)
			{
				for( int i = 0; i < 5; i++)
				{
					if( _materialCards[i] != null)
					{
						_materialCards[i].ClearUID();
						_materialCards[i].Hide();
					}
				}				
			}
		}
		
		// Base stats are computed with the hero's current enchant step. UpdateDescription later
		// calls the same formulas with the previewed step, so the before and after values are
		// comparable.
		_criteria.BaseGrade					= baseHero.tableData.Grade;
		_criteria.BaseEnchantStep			= baseHero.enchant;
		_criteria.BaseEnchantPoint			= baseHero.enchant_exp;
		_criteria.BaseAttack				= baseHero.AttackFormula( baseHero.level, baseHero.enchant, true);
		_criteria.BaseDefense				= baseHero.DefenseFormula( baseHero.level, baseHero.enchant, true);
		_criteria.BaseHP					= baseHero.HPFormula( baseHero.level, baseHero.enchant, true);
		// Stays 0 when the step is 11 or more, or when no table row matches the grade and step.
		_criteria.BaseEnchantNextPoint		= 0;
		_criteria.preRiseEnchantStep		= baseHero.enchant;
		_criteria.AllPrice 					= 0;

		if( _criteria.BaseEnchantStep < 11)
		{			
			// Find returns the first row whose grade and step both match, or null.
			HeroEnchantLevelInfoTableData enchantData = Table<HeroEnchantLevelInfoTableData>.TableList.Find( (HeroEnchantLevelInfoTableData data) => data.HeroGrade == _criteria.BaseGrade && data.EnchantStep == _criteria.BaseEnchantStep);
			if( enchantData != null)
			{
				_criteria.BaseEnchantNextPoint = enchantData.EnchantNeedEXP;
			}
		}
		
		if( _baseCard != null)
		{
			_baseCard.UpdateCard( uid);
		}

		// Passes the base hero's uid to the list through SetRemoveUID and clears any previous
		// selection.
		List<int> tempSelect = new List<int>();
		tempSelect.Add( uid);
		_heroListUI.SetRemoveUID( tempSelect.ToArray());
		_heroListUI.SelectCards = null;
		tempSelect.Clear();
		tempSelect = null;
		
		// At step 10 the list switches to skill enchant for the hero's kind. The event banner is
		// hidden, and the method redraws and returns before the isRefresh choice and the event
		// check.
		if( _criteria.BaseEnchantStep == 10)
		{
			_obj_event.SetActive( false);
			_heroListUI.ShowSkillEnchant( baseHero.tableData.HeroKind);
			UpdateDescription();
			return;	
		}
		
		if( _heroListUI != null)
		{
			if( isRefresh)
			{
				_heroListUI.RefreshEnchant();
			}
			else
			{
				_heroListUI.ShowEnchant();
			}
		}
		
		// The banner text is set only for a positive rate. UpdateDescription applies the same rate
		// to each material's EXP.
		if( UserInfo.Instance.IsActiveEvent(EventID.kHeroEnchantUp))
		{
			_obj_event.SetActive( true);
			if(UserInfo.Instance._eventList.hero_enchant_up_rate > 0)
			{
				_label_event_info.text = string.Format("강화 경험치 증가 " + "{0}" + "%", UserInfo.Instance._eventList.hero_enchant_up_rate);
			}
		}
		else
		{
			_obj_event.SetActive( false);
		}
		
		UpdateDescription();
	}
	
	/// <summary>
	/// Below step 10 the material feeds normal enchant; at 10 or above it feeds skill enchant. The
	/// helpers' return values are not used.
	/// </summary>
	public void AddMaterial(int uid)
	{
		if( _criteria.BaseEnchantStep < 10)
		{
			HeroEnchantAddMaterial(uid);
		}
		else
		{
			SkillEnchantAddMaterial(uid);
		}
	}
	
	/// <summary>
	/// Places uid in the first empty slot and then refreshes the list selection, the preview and
	/// that hero's card in the list. For example, with slots 0 and 1 filled the hero goes into slot
	/// 2. It shows the max message instead when the preview has already reached step 10 or when no
	/// slot is free.
	/// </summary>
	private bool HeroEnchantAddMaterial(int uid)
	{
		bool flag = false;
		
		if(uid > 0 && _baseCard.HeroKind > 0)
		{
			HeroInfo info = HeroInven.Instance.GetHeroInfo( uid);

			if( info != null && _baseCard != null && _materialCards != null && _materialCards.Length == 5)
			{
				for( int i = 0; i < 5; i++)
				{
					if( _materialCards[i] != null)
					{
						if( _materialCards[i].Uid == 0)
						{
							// RiseEnchantStep comes from the last UpdateDescription, so once the
							// preview reaches 10 more materials are refused even while slots are
							// free.
							if(_criteria.RiseEnchantStep < 10)
							{
								_materialCards[i].UpdateCard( uid);
								_materialCards[i].Show();

								// A material of the same kind as the base is marked with
								// SkillUp(true). UpdateDescription counts these as SkillUpCount.
								if(info.tableData.HeroKind > 0 && _baseCard.HeroKind == info.tableData.HeroKind)
									_materialCards[i].SkillUp(true);
								else
									_materialCards[i].SkillUp(false);
								flag = true;
								UpdateSelectCards();
								UpdateDescription();
								
								_heroListUI.RefreshHeroCard( uid);
							}
							else
							{
								MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_msgMaxMaterial")); //최대 강화에 도달하여 강화할 수 없습니다.
								flag = false;
							}	
							
							break;
						}
						else // 재료 슬롯에 이미 들어가 있는 경우
						{
							// Reached only when no earlier non-null slot was empty, so all slots
							// up to the last one are taken.
							if( i == 4) // 재료 슬롯 내에 등록되지 않았을 경우. 재료 슬롯이 가득 찬 경우.
							{
								MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_msgMaxMaterial")); //강화 재료가 모두 채워졌습니다.
								flag = false;
								break;
							}
						}
					}			
				}				
			}
		}		
		
		return flag;
	}
	
	/// <summary>
	/// Skill enchant path. For each key above 0 in the base hero's skill_enchant_list, it adds that
	/// skill row's SkillMaxLevel and SkillLevel; the dictionary values are not read. Same-kind
	/// materials already placed (SkillUpCount) are added to the current total, and a new material
	/// is refused once current reaches max. Example: two skills with max 5 each give 10 and levels
	/// 3 and 4 give 7. With two same-kind materials the total is 9 and adding is allowed; with
	/// three it is 10 and adding is refused. Materials of another kind never raise SkillUpCount.
	/// </summary>
	private bool SkillEnchantAddMaterial(int uid)
	{
		bool flag = false;
	
		if(uid > 0 && _baseCard.HeroKind > 0)
		{
			HeroInfo info = HeroInven.Instance.GetHeroInfo( uid);

			if( info != null && _baseCard != null && _materialCards != null && _materialCards.Length == 5)
			{				
				int totalSkillLevel = 0;
				int totalSkillLevelMax = 0;
				
				HeroInfo basehero = HeroInven.Instance.GetHeroInfo(_baseCard.Uid);
				if(basehero.skill_enchant_list != null)
				{
					foreach(KeyValuePair<int, int> keyInfo in basehero.skill_enchant_list)
					{
						if( keyInfo.Key > 0)
						{
							SkillInfoTableData skillinfo2 = Table<SkillInfoTableData>.GetProperty( keyInfo.Key);
							if(skillinfo2 != null)
							{
								totalSkillLevelMax += skillinfo2.SkillMaxLevel;
								totalSkillLevel += skillinfo2.SkillLevel;
							}
						}
					}
					totalSkillLevel = totalSkillLevel + _criteria.SkillUpCount;
					
					if(totalSkillLevelMax <= totalSkillLevel)
					{
						MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_msgMaxMaterial")); //강화 재료가 모두 채워졌습니다.
						flag = false;
						
						return flag;
					}
				}

				// Slot placement works as in the normal path, without the step-10 limit.
				for( int i = 0; i < 5; i++)
				{
					if( _materialCards[i] != null)
					{
						if( _materialCards[i].Uid == 0)
						{
							_materialCards[i].UpdateCard( uid);
							_materialCards[i].Show();
							
							if(info.tableData.HeroKind > 0 && _baseCard.HeroKind == info.tableData.HeroKind)
								_materialCards[i].SkillUp(true);
							else
								_materialCards[i].SkillUp(false);							
							flag = true;
							UpdateSelectCards();
							UpdateDescription();
							
							_heroListUI.RefreshHeroCard( uid);
							
							break;
						}
						else // 재료 슬롯에 이미 들어가 있는 경우
						{
							if( i == 4) // 재료 슬롯 내에 등록되지 않았을 경우. 재료 슬롯이 가득 찬 경우.
							{
								MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_msgMaxMaterial")); //강화 재료가 모두 채워졌습니다.
								flag = false;
								break;
							}
						}
					}			
				}				
			}
		}		
		
		return flag;
	}

	/// <summary>
	/// Empties the first slot holding uid. The selection, preview and list card are refreshed even
	/// when no slot held it.
	/// </summary>
	public void RemoveMaterial(int uid)
	{		
		if(uid > 0 && _baseCard.HeroKind > 0)
		{
			HeroInfo info = HeroInven.Instance.GetHeroInfo( uid);

			if( info != null && _baseCard != null && _materialCards != null && _materialCards.Length == 5)
			{				
				for( int i = 0; i < 5; i++)
				{
					if( _materialCards[i] != null && _materialCards[i].Uid == uid)
					{
						_materialCards[i].ClearUID( );
						_materialCards[i].Hide();
						
						break;
					}
				}
				UpdateSelectCards();
				UpdateDescription();
				
				_heroListUI.RefreshHeroCard( uid);
			}
		}
	}
	
	/// <summary>
	/// Sends all five uids in slot order, with 0 for empty slots. Each slot is indexed directly, so
	/// all five cards must exist.
	/// </summary>
	private void UpdateSelectCards()
	{
		if( _heroListUI != null && _materialCards != null && _materialCards.Length == 5)
		{
			_heroListUI.SelectCards = new int[]{ _materialCards[0].Uid, _materialCards[1].Uid, _materialCards[2].Uid, _materialCards[3].Uid, _materialCards[4].Uid};
		}
	}
	
	/// <summary>
	/// Rebuilds the preview from scratch. For each filled slot it adds the material's EXP,
	/// recomputes the step and price, and counts same-kind materials. It then draws either the
	/// base-only view with the button disabled, or the preview with the button enabled.
	/// </summary>
	private void UpdateDescription()
	{
		_criteria.ClearMaterialData();
		_criteria.preRiseEnchantStep = _criteria.BaseEnchantStep;
		
		for( int i = 0; i < _materialCards.Length; i++)
		{
			if( _materialCards[i] != null && _materialCards[i].Uid > 0)
			{
				_criteria.MaterialCount++;
				HeroInfo materialHero = HeroInven.Instance.GetHeroInfo( _materialCards[i].Uid);
				
				int enchantNeedExp = materialHero.EnchantNeedExp;
				if( UserInfo.Instance.IsActiveEvent(EventID.kHeroEnchantUp) && UserInfo.Instance._eventList.hero_enchant_up_rate > 0)
				{
					// Integer bonus. Example: EXP 150 at rate 20 gives 150 + 3000/100 = 180, and
					// EXP 155 gives 155 + 31 = 186 because the remainder of 3100/100 is dropped.
					enchantNeedExp = materialHero.EnchantNeedExp + (materialHero.EnchantNeedExp*UserInfo.Instance._eventList.hero_enchant_up_rate)/100;
				}
				
				_criteria.MaterialExp += enchantNeedExp;
				
				// Runs once per filled slot. Each material therefore adds the price of the step
				// reached before it. Example: base step 3, and the first material lifts the
				// preview to 5. That material costs price(3), and the second costs price(5).
				UpdateEnchantData();
				
				if(_materialCards[i].HeroKind == _baseCard.HeroKind)
				{
					_criteria.SkillUpCount++;					
				}
			}
		}

		if( _criteria.MaterialCount <= 0)
		{
			if( _lblEnchantStep != null)
			{
				if( _criteria.BaseEnchantStep > 0)
				{
					_lblEnchantStep.text = "+" + _criteria.BaseEnchantStep.ToString();
					_lblEnchantStep.gameObject.SetActive( true);	
				}
				else
				{
					_lblEnchantStep.gameObject.SetActive( false);					
				}
			}
			
			// A hero already at 10 or more shows MAX and a full gauge whether or not the table
			// gave a next point.
			if( _criteria.BaseEnchantStep >= 10)
			{
				if( _lblEnchantPercent != null)
				{
					_lblEnchantPercent.text = "MAX";
				}
					
				if( _imgEnchantGauge != null)
				{
					_imgEnchantGauge.fillAmount = 1.0f;			
				}				
			}
			else
			{
				// Current EXP over the EXP needed for the next step, with the label cut to a whole
				// percent. Example: 45 / 120 = 0.375, shown as "37%".
				float gauge = (float)_criteria.BaseEnchantPoint / (float)_criteria.BaseEnchantNextPoint;

				if( _lblEnchantPercent != null)
				{
					_lblEnchantPercent.text = string.Format( "{0}", (int)(gauge * 100)) + "%";
				}
					
				if( _imgEnchantGauge != null)
				{
					_imgEnchantGauge.fillAmount = gauge;			
				}
			}
			
			if( _lblEnchantStepBefore != null) _lblEnchantStepBefore.text = "+" + _criteria.BaseEnchantStep.ToString();
			if( _lblEnchantStepAfter != null && _lblEnchantStepAfter.gameObject.activeSelf) _lblEnchantStepAfter.gameObject.SetActive( false);
			
			if( _lblAttackBefore != null) _lblAttackBefore.text = _criteria.BaseAttack.ToString();
			if( _lblAttackAfter != null && _lblAttackAfter.gameObject.activeSelf) _lblAttackAfter.gameObject.SetActive( false);
			
			if( _lblDefenseBefore != null) _lblDefenseBefore.text = _criteria.BaseDefense.ToString();
			if( _lblDefenseAfter != null && _lblDefenseAfter.gameObject.activeSelf) _lblDefenseAfter.gameObject.SetActive( false);

			if( _lblHealthBefore != null) _lblHealthBefore.text = _criteria.BaseHP.ToString();
			if( _lblHealthAfter != null && _lblHealthAfter.gameObject.activeSelf) _lblHealthAfter.gameObject.SetActive( false);
			

			if( _txtBtnEnchant != null && _txtBtnEnchant.gameObject.activeSelf == false) _txtBtnEnchant.gameObject.SetActive( true);
			if( _lblBtnEnchantPrice != null && _lblBtnEnchantPrice.gameObject.activeSelf) _lblBtnEnchantPrice.gameObject.SetActive( false);
			
			if( _lblSkillLevelUp != null)
			{
				if( _criteria.SkillUpCount > 0)
				{
					string msg = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_lblSkillLevelUp");
					_lblSkillLevelUp.text = string.Format( msg, _criteria.SkillUpCount);
					_lblSkillLevelUp.gameObject.SetActive( true);
				}
				else
				{
					_lblSkillLevelUp.gameObject.SetActive( false);
				}
			}
			
			// The button stays disabled until at least one slot is filled.
			if( _btnEnchant != null) _btnEnchant.isEnabled = false;	
		}
		else 
		{
			// At step 10 or above with materials in place (skill enchant), only the button and the
			// skill-level label are updated. The step, gauge and stat labels keep what they last
			// showed.
			if( _criteria.BaseEnchantStep < 10)
			{
				if( _lblEnchantStep != null)
				{
					if( _criteria.RiseEnchantStep > 0)
					{
						_lblEnchantStep.text = "+" + _criteria.RiseEnchantStep.ToString();
						_lblEnchantStep.gameObject.SetActive( true);
					}
					else
					{
						_lblEnchantStep.gameObject.SetActive( false);
					}
				}
				
				if( _criteria.RiseEnchantStep >= 10)
				{
					if( _lblEnchantPercent != null)
					{
						_lblEnchantPercent.text = "MAX";
					}
						
					if( _imgEnchantGauge != null)
					{
						_imgEnchantGauge.fillAmount = 1.0f;			
					}				
				}
				else
				{
					// After UpdateEnchantData, RiseEnchantPoint is the EXP left over once the
					// gained steps are paid, and RiseEnchantNextPoint is the need for the step
					// reached.
					float gauge = (float)_criteria.RiseEnchantPoint / (float)_criteria.RiseEnchantNextPoint;
	
					if( _lblEnchantPercent != null)
					{
						_lblEnchantPercent.text = string.Format( "{0}", (int)(gauge * 100)) + "%";
					}
						
					if( _imgEnchantGauge != null)
					{
						_imgEnchantGauge.fillAmount = gauge;			
					}
				}
				
				// The after values and the after labels change only when at least one step is
				// gained. Otherwise any after labels still showing from an earlier preview are
				// hidden.
				if( _criteria.BaseEnchantStep >= _criteria.RiseEnchantStep)
				{
					if( _lblEnchantStepAfter != null && _lblEnchantStepAfter.gameObject.activeSelf) _lblEnchantStepAfter.gameObject.SetActive( false);
					if( _lblAttackAfter != null && _lblAttackAfter.gameObject.activeSelf) _lblAttackAfter.gameObject.SetActive( false);
					if( _lblDefenseAfter != null && _lblDefenseAfter.gameObject.activeSelf) _lblDefenseAfter.gameObject.SetActive( false);
					if( _lblHealthAfter != null && _lblHealthAfter.gameObject.activeSelf) _lblHealthAfter.gameObject.SetActive( false);
				}
				// After-stats use the previewed step and are formatted with "N0" group separators,
				// while the before labels use plain ToString.
				if( _criteria.BaseEnchantStep < _criteria.RiseEnchantStep)
				{
					HeroInfo baseHero = HeroInven.Instance.GetHeroInfo( _baseCard.Uid);
					
					if( baseHero != null)
					{
						bool isAfterEnchant = true;

						_criteria.RiseAttack = baseHero.AttackFormula( baseHero.level, _criteria.RiseEnchantStep, isAfterEnchant);
						_criteria.RiseDefense = baseHero.DefenseFormula( baseHero.level, _criteria.RiseEnchantStep, isAfterEnchant);
						_criteria.RiseHP = baseHero.HPFormula( baseHero.level, _criteria.RiseEnchantStep, isAfterEnchant);
												
						if( _lblEnchantStepAfter != null) 
						{
							_lblEnchantStepAfter.text = "+" + _criteria.RiseEnchantStep;
							
							if( _lblEnchantStepAfter.gameObject.activeSelf == false)
							{
								_lblEnchantStepAfter.gameObject.SetActive( true);
							}
						}
						
						if( _lblAttackAfter != null) 
						{
							_lblAttackAfter.text = _criteria.RiseAttack.ToString("N0");
							
							if( _lblAttackAfter.gameObject.activeSelf == false)
							{
								_lblAttackAfter.gameObject.SetActive( true);
							}
						}
						
						if( _lblDefenseAfter != null) 
						{
							_lblDefenseAfter.text = _criteria.RiseDefense.ToString("N0");
							
							if( _lblDefenseAfter.gameObject.activeSelf == false)
							{
								_lblDefenseAfter.gameObject.SetActive( true);
							}
						}
						
						if( _lblHealthAfter != null) 
						{
							_lblHealthAfter.text = _criteria.RiseHP.ToString("N0");
							
							if( _lblHealthAfter.gameObject.activeSelf == false)
							{
								_lblHealthAfter.gameObject.SetActive( true);
							}
						}				
					}
				}
			}
			
			if( _btnEnchant != null && _btnEnchant.isEnabled == false)
			{
				_btnEnchant.isEnabled = true;					
			}
			
			if( _lblSkillLevelUp != null)
			{
				if( _criteria.SkillUpCount > 0)
				{
					string msg = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_lblSkillLevelUp");
					_lblSkillLevelUp.text = string.Format( msg, _criteria.SkillUpCount);
					_lblSkillLevelUp.gameObject.SetActive( true);
				}
				else
				{
					_lblSkillLevelUp.gameObject.SetActive( false);
				}
			}
		}
	}

	/// <summary>
	/// Starts from the base EXP plus all material EXP counted so far, and pays each step's need in
	/// turn. It stops at step 10 or when the table has no row for the grade and step. Example: step
	/// 2 with 50 EXP, need 100, and 180 material EXP gives 230. That pays one step, leaving 130 at
	/// step 3; if the table needs 200 there, the loop stops and the preview shows "+3" and 65%.
	/// </summary>
	private void UpdateEnchantData()
	{
		_criteria.RiseEnchantNextPoint = _criteria.BaseEnchantNextPoint;
		_criteria.RiseEnchantPoint = _criteria.BaseEnchantPoint + _criteria.MaterialExp;
		_criteria.RiseEnchantStep = _criteria.BaseEnchantStep;
		
		while( _criteria.RiseEnchantNextPoint <= _criteria.RiseEnchantPoint)
		{
			_criteria.RiseEnchantPoint -= _criteria.RiseEnchantNextPoint;
			_criteria.RiseEnchantStep ++;
			
			if( _criteria.RiseEnchantStep < 10)
			{				
				HeroEnchantLevelInfoTableData enchantData = Table<HeroEnchantLevelInfoTableData>.TableList.Find( (HeroEnchantLevelInfoTableData data) => data.HeroGrade == _criteria.BaseGrade && data.EnchantStep == _criteria.RiseEnchantStep);
				if( enchantData != null)
				{
					_criteria.RiseEnchantNextPoint = enchantData.EnchantNeedEXP;
				}
				else
				{
					break;
				}
			}
			else
			{
				break;
			}
		}
		
		// While a price is shown, the button text is hidden. The price is added only when the
		// price label exists.
		if( _txtBtnEnchant != null && _txtBtnEnchant.gameObject.activeSelf == true) _txtBtnEnchant.gameObject.SetActive( false);
		if( _lblBtnEnchantPrice != null)
		{
			// The price step is capped at 10, so a preview past step 10 is charged at step 10's
			// price.
			if(_criteria.preRiseEnchantStep <= 10)
				_criteria.AllPrice += HeroEnchantLevelInfoTable.EnchantPrice(_criteria.BaseGrade, _criteria.preRiseEnchantStep);
			else
				_criteria.AllPrice += HeroEnchantLevelInfoTable.EnchantPrice(_criteria.BaseGrade, 10);
			
			_criteria.preRiseEnchantStep = _criteria.RiseEnchantStep;
			
			_lblBtnEnchantPrice.text = _criteria.AllPrice.ToString();

			if( _lblBtnEnchantPrice.gameObject.activeSelf == false) 
			{
				_lblBtnEnchantPrice.gameObject.SetActive( true);					
			}
		}
	}
	
	/// <summary>
	/// Compares gold with the whole previewed price. The message boxes call BuyGold or
	/// OnClickEnchantConfirm on this object by method name, so those names must stay in step with
	/// the methods.
	/// </summary>
	public void OnClickEnchant()
	{
		if( UserInfo.Instance.UserInfoData.gold < _criteria.AllPrice)
		{
			MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_msgNeedGold"), this.gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Shop"));
			return;
		}		
	
		string message = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_msgAskEnchant");
		string okBtnTxt = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_msgBtnEnchant");
		
		if( MessageBoxUI.Instance != null)
		{
			MessageBoxUI.Instance.PushMessageBox( message, this.gameObject, "OnClickEnchantConfirm", okBtnTxt);
		}
	}
	
	public void BuyGold()
	{
		TopInfoUI.Instance.OnGoldButtonClick();
	}
	
	/// <summary>
	/// Snapshots the skill list and the Criteria values from before the enchant for the result
	/// popup. It then sends the filled slot uids in slot order, with OnAfterEnchant as the
	/// callback. No request is sent when every slot is empty. Each slot is read directly, so all
	/// five cards must exist.
	/// </summary>
	public void OnClickEnchantConfirm()
	{
		_criteria.ClearMaterialDataRef();

		HeroInfo baseHero = HeroInven.Instance.GetHeroInfo(_baseCard.Uid);

		if(baseHero != null)
		{
			_criteria.skillList = baseHero.skill_enchant_list;
			_criteria.BeforeEnchantStep = _criteria.BaseEnchantStep;
			_criteria.BeforeEnchantPoint = _criteria.BaseEnchantPoint;
		}
		baseHero = null;
		
		List<int> recvJson = new List<int>();
		
		for( int i = 0; i < _materialCards.Length; i++)
		{
			if( _materialCards[i].Uid > 0)
			{
				recvJson.Add( _materialCards[i].Uid);
			}
		}
		
		if( HeroInven.Instance != null && recvJson.Count > 0)
		{
			HeroInven.Instance.HeroEnchant( OnAfterEnchant, _baseCard.Uid, recvJson.ToArray());
		}
		recvJson.Clear();
		recvJson = null;
	}
	

	/// <summary>
	/// On result 0 the animation coroutine is stopped before it is started, so only one copy runs,
	/// and a fresh inventory is requested. Codes 6 and 8 both map to kMaterialImmunity. Code 98
	/// maps to kServerPass, which shows nothing. Any unlisted code, including 9 to 11, shows the
	/// generic server error.
	/// </summary>
	public void OnAfterEnchant( object packetObj)
	{
		if( packetObj != null)
		{
			S2C_Hero_Enchant recvData = (S2C_Hero_Enchant)packetObj;
			
			if( recvData != null)
			{
				switch( recvData.result)
				{
					case 0: // 정상처리
					{						
						base.StopCoroutine("PlayEnchantAni");
						base.StartCoroutine("PlayEnchantAni");
						HeroInven.Instance.Send_C2S_Hero_Inven();
						
						break;
					}
					case 1: // 강화할 영웅의 UID가 없는 경우.
					{
						ClientError( ClientErrorEnum.kNoBaseHeroUID);
						break;
					}
					case 2: // 강화할 영웅이 최대 강화치에 도달한 경우.
					{
						ClientError( ClientErrorEnum.kBaseHeroMax);
						break;
					}
					case 3: // 강화 재료로 등록한 영웅의 UID가 유저 인벤토리에서 찾을 수 없는 경우.
					{
						ClientError( ClientErrorEnum.kNoMaterialHero);
						break;
					}
					case 4: // 강화 재료로 등록한 영웅이 잠겨있는 경우(신규 영웅).이미 사용한 강화 재료.
					{
						ClientError( ClientErrorEnum.kMaterialLock);
						break;
					}
					case 5: // 강화 재료로 등록한 영웅이 파티에 등록되어 있는 경우.
					{
						ClientError( ClientErrorEnum.kMaterialPlaced);
						break;
					}
					case 6: // 강화 재료로 등록한 영웅이 Event Immunity 상태인 경우.
					{
						ClientError( ClientErrorEnum.kMaterialImmunity);
						break;
					}
					case 7: // 강화에 필요한 돈이 부족할 경우.
					{
						ClientError( ClientErrorEnum.kNoMoney);
						break;
					}
					case 8:
					{
						ClientError( ClientErrorEnum.kMaterialImmunity);
						break;
					}
					case 12: // 강화할 수 없는 영웅.
					{
						ClientError( ClientErrorEnum.kEnchantImpossibleHero);
						break;
					}
					case 98: // [서버] 강화요청 받았을 때 확률이벤트가 종료됨
					{
						ClientError( ClientErrorEnum.kServerPass);
						break;
					}
					default: // [서버] 무언가 처리할 수 없는 문제
					{
						ClientError( ClientErrorEnum.kServerError);
						break;
					}
				}		
			}
		}			
	}
	
	/// <summary>
	/// Falls back to an Animation on this object when none is assigned. While the animation runs,
	/// clicks are blocked and the top bar and hero list camera are hidden, and playback is polled
	/// every 0.1 seconds.
	/// </summary>
	private IEnumerator PlayEnchantAni()
	{
		if( _aniEnchant == null)
		{
			_aniEnchant = gameObject.GetComponent<Animation>();
		}
		
		if( _objAniEnchantPreventClick != null)
		{
			_objAniEnchantPreventClick.gameObject.SetActive( true);	
		}
		
		if( TopInfoUI.Instance)
		{
			TopInfoUI.Instance.Hide();
		}
		_heroListUI._scrollHeroCamera.gameObject.SetActive( false);
		
		if( _aniEnchant != null)
		{
			_aniEnchant.Play();

			int count = 0;
			
			while( _aniEnchant.isPlaying)
			{
				// count is read before it is incremented, so this fires on the 26th poll, about
				// 2.5 seconds in. Setup then reloads the hero during the animation, but only if
				// the animation is still playing at that poll.
				if( count++ == 25)
				{
					Setup( _baseCard.Uid, true);
				}

				yield return new WaitForSeconds(0.1f);
			}	
		}
		else
		{
			Setup( _baseCard.Uid, true);
		}
		
		if( TopInfoUI.Instance)
		{
			TopInfoUI.Instance.Show();
		}
		_heroListUI._scrollHeroCamera.gameObject.SetActive( true);
		
		if( _objAniEnchantPreventClick != null)
		{
			_objAniEnchantPreventClick.gameObject.SetActive( false);	
		}
		
		// The popup gets the snapshot from OnClickEnchantConfirm. Without a popup manager,
		// ClientError falls to its default case and shows code 9.
		if( ManagementPopupUI.Instance)
		{
			ManagementPopupUI.Instance.ShowHeroEnchantResult(_baseCard.Uid, ref _criteria.skillList, _criteria.BeforeEnchantStep, _criteria.BeforeEnchantPoint);
		}
		else
		{
			ClientError( ClientErrorEnum.kNoPopupUI);
		}

		UserInfo.Instance.SendUserInfo();
		yield break;	
	}
	
	/// <summary>
	/// Ignored while the enchant animation plays. Otherwise it hides all popups and closes the
	/// manage UI only when this screen is the current one.
	/// </summary>
	public override void TopInfoBack ()
	{		
		if( _aniEnchant != null && _aniEnchant.isPlaying) return;
		
		if( ManagementPopupUI.Instance)
		{
			ManagementPopupUI.Instance.HideAll();
		}
		
		if( ManagementUI.Instance && ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroEnchantUI)
		{
			ManagementUI.Instance.CloseManageUI();
		}
	}
	
	/// <summary>
	/// Turns an error into a message box whose button calls ErrorToClose by name, which closes the
	/// screen. kServerPass returns without showing a box. The default case formats the enum's
	/// number into the message, for example 0 for kUnknown or 9 for kNoPopupUI.
	/// </summary>
	public void ClientError( ClientErrorEnum errorType)
	{
		string message = string.Empty;
		
		switch( errorType)
		{
			case ClientErrorEnum.kNoBaseHeroUID:
			{
				message = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_kNoBaseHeroUID");
				break;
			}
			case ClientErrorEnum.kBaseHeroMax:
			{
				message = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_kBaseHeroMax");
				break;
			}
			case ClientErrorEnum.kNoMaterialHero:
			{
				message = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_kNoMaterialHero");
				break;
			}
			case ClientErrorEnum.kMaterialLock:
			{
				message = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_kMaterialLock");
				break;
			}
			case ClientErrorEnum.kMaterialPlaced:
			{
				message = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_kMaterialPlaced");
				break;
			}
			case ClientErrorEnum.kMaterialImmunity:
			{
				message = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_kMaterialImmunity");
				break;
			}
			case ClientErrorEnum.kNoMoney:
			{
				message = InGameMessageTable.GetPropertyFromLanguage( "HeroEnchantUI_kNoMoney"); //영웅을 강화하는데 필요한 골드가 부족합니다.
				return;
			}
			case ClientErrorEnum.kEnchantImpossibleHero:
			{
				message = "강화 불가 영웅입니다.";
				break;
			}
			case ClientErrorEnum.kServerPass:
			{
				return;
			}
			case ClientErrorEnum.kServerError:
			{
				message = InGameMessageTable.GetPropertyFromLanguage( "ServerError");
				break;
			}
			default:
			{
				message = InGameMessageTable.GetPropertyFromLanguage( "ClientError");
				message = string.Format( message, (int)errorType); // 에러 코드 : {0}
				break;
			}
		}
		
		MessageBoxUI.Instance.PushMessageBox( message, this.gameObject, "ErrorToClose");
	}
	
	/// <summary>
	/// Callback named by ClientError's message box; closes the screen the same way as the back
	/// button.
	/// </summary>
	public void ErrorToClose()
	{
		TopInfoBack();
	}
}
