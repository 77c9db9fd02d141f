/*
 * Runs the equipment enchant screen. Setup places a card for the chosen base item, shows the
 * equipment list through EquipListUI with that item removed, and sends list clicks to OnClickCard,
 * which sets or clears a single material card through SetupMaterial. Each change of base or
 * material ends in UpdateDescription. Without a material it lists the base item's current options;
 * with one it previews the enchanted main option, the success rate, the gold price and any
 * option-unlock notice. OnClickEnchant sends both uids and the stored price to EquipInven, and
 * EnchantResultAni later plays the animation, waits for the inventory update and opens the success
 * or fail popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipEnchantUI : ManagementBase
{
	/// <summary>
	/// Column indices into each row of _lblAllOptions: 0 is the option name, 1 the current value
	/// and 2 the value after enchanting.
	/// </summary>
	private const int	LABEL_OPTION_NAME		= 0;
	private const int	LABEL_OPTION_VALUE		= 1;
	private const int	LABEL_OPTION_INCREASE	= 2;
	private const int	LABEL_OPTION_MAX		= 3;

	/// <summary>
	/// Row count of _lblAllOptions: one main row, four sub rows and one prefix row.
	/// </summary>
	private const int	MAX_OPTION				= 6;

	/// <summary>
	/// Singleton set in AwakeUI; a second instance destroys its own GameObject instead of replacing
	/// this one.
	/// </summary>
	public static EquipEnchantUI Instance;
	public EquipListUI			_equipListUI;
	public GameObject			_equipItemPrefab;
	public GameObject			_basePosition;
	public GameObject			_materialPosition;
	/// <summary>
	/// Both cards are created lazily by Setup from _equipItemPrefab and then reused; the material
	/// card is hidden whenever no material is set.
	/// </summary>
	private ManageItemCard		_baseItemCard;
	private ManageItemCard		_materialItemCard;
	public UILabel[]			_lblMainOptions;
	public UILabel[]			_lblSubOption1s;
	public UILabel[]			_lblSubOption2s;
	public UILabel[]			_lblSubOption3s;
	public UILabel[]			_lblSubOption4s;
	public UILabel[]			_lblPrefixOptions;
	/// <summary>
	/// Built on first need in UpdateDescription from the six public label arrays. Rows are filled
	/// top-down in display order, whatever array they came from, so an item with a main option and
	/// a prefix shows the prefix in the sub1 row.
	/// </summary>
	private UILabel[][]			_lblAllOptions;
	public UILabel				_lblDescription;
	public UILabel				_txtEnchantRate;
	public UILabel				_lblEnchantRate;
	public UILabel				_txtMaterialRate;
	public UILabel				_lblMaterialRate;
	public UILabel				_txtEnchantPoint;
	public UILabel				_lblEnchantPoint;
	public UILabel				_lblNewOptionAlram;
	public UILabel				_lblEnchantBtnSelect;
	public UILabel				_txtEnchantBtnDeSelect;
	public UILabel				_txtEnchantTitle;
	public UILabel				_txtSubMenuTitle;
	public GameObject			_obj_event;

	/// <summary>
	/// Gold cost taken from the enchant table row; it is 0 while no material is chosen and is sent
	/// unchanged by OnClickEnchant.
	/// </summary>
	private int					_enchantPrice = 0;
	public Animation			_aniEnchant;
	
	/// <summary>
	/// Lets Show run Localization only once per instance.
	/// </summary>
	private bool				_isFirstShow = true;

	/// <summary>
	/// Fixes how ManagementBase classifies this screen: its manage type, its NGUI layer and the top
	/// bar state it uses.
	/// </summary>
	EquipEnchantUI()
	{
		_manageType = ManagementUI.ManageType.kEquipEnchantUI;
		_layerType = ManagementUI.LayerType.kNGUI;
		_topInfoData = TopInfoUI.TopInfoUIState.kEquipEnchantUI;
	}

	public override void AwakeUI()
	{
		if(Instance)
		{
			Destroy(gameObject);
			return;
		}
		
		Instance = this;
	}

	/// <summary>
	/// Fills the static caption labels from the message table; each label is optional and skipped
	/// when unassigned.
	/// </summary>
	private void Localization()
	{
		if(_txtEnchantTitle != null)
			_txtEnchantTitle.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_txtEnchantTitle");
		if(_txtSubMenuTitle != null)
			_txtSubMenuTitle.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_txtSubMenuTitle");
		if(_txtEnchantRate != null)
			_txtEnchantRate.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_txtEnchantRate");
		if(_txtMaterialRate != null)
			_txtMaterialRate.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_txtMaterialRate");
		if(_txtEnchantPoint != null)
			_txtEnchantPoint.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_txtEnchantPoint");
		if(_txtEnchantBtnDeSelect != null)
			_txtEnchantBtnDeSelect.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_txtEnchantBtnDeSelect");
	}
	
	public override void Show()
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		gameObject.SetActive(true);

		// The event badge starts hidden; UpdateDescription turns it on only when an enchant-up
		// event applies.
		_obj_event.SetActive(false);
	}
	
	public override void Hide()
	{
		gameObject.SetActive(false);

		if(_equipListUI != null)
			_equipListUI.Hide();
	}
	
	public override void BeforeShop()
	{
		// Hides the popup layer only if it is showing, so that ShopToHide records it as something
		// to bring back after the shop.
		if(ManagementPopupUI.Instance && ManagementPopupUI.Instance.gameObject.activeSelf)
			ManagementPopupUI.Instance.ShopToHide();
	}
	
	public override void AfterShop()
	{
		if(ManagementPopupUI.Instance)
			ManagementPopupUI.Instance.ShopToShow();
		
		if(_equipListUI != null)
			_equipListUI.RefreshItemList();
	}

	/// <summary>
	/// Ignores uid &lt;= 0 and uids missing from the inventory. Every accepted call resets the
	/// material: the first call creates both cards, and later calls rebind the base card and clear
	/// the material card.
	/// </summary>
	public void Setup(int uid)
	{
		if(uid > 0)
		{
			EquipInfo equipInfo = EquipInven.Instance.GetEquipInfo(uid);
			
			if(equipInfo != null)
			{
				if(_baseItemCard == null)
				{
					if(_equipItemPrefab != null && _basePosition != null)
					{
						GameObject equipItem = NGUITools.AddChild(_basePosition, _equipItemPrefab);
						
						if(equipItem != null)
						{
							_baseItemCard = equipItem.GetComponent<ManageItemCard>();
							
							if(_baseItemCard != null)
							{
								_baseItemCard.UpdateCard(uid);
								
								// The base card is display-only, so its collider is turned off and
								// it takes no clicks.
								_baseItemCard.GetCollider.enabled = false;
							}
						}
					}
				}
				else
				{
					_baseItemCard.UpdateCard(uid);
				}

				if(_materialItemCard == null)
				{
					if(_equipItemPrefab != null && _materialPosition != null)
					{
						GameObject equipItem = NGUITools.AddChild(_materialPosition, _equipItemPrefab);
						
						if(equipItem != null)
						{
							_materialItemCard = equipItem.GetComponent<ManageItemCard>();
							
							if(_materialItemCard != null)
							{
								// OnClickCard tests for kEnchantMaterial to treat a click on this
								// card as removing the material.
								_materialItemCard._itemCardType = ManageItemCard.ItemCardType.kEnchantMaterial;

								_materialItemCard.Hide();
							}
						}
					}
				}
				else
				{
					_materialItemCard.ClearUID();
					_materialItemCard.Hide();
				}

				// Removes the base item from the list so it cannot also be picked as its own
				// material.
				_equipListUI.SetRemoveUID(new int[]{uid});

				if(_equipListUI != null)
					_equipListUI.ShowEnchant(OnClickCard);

				UpdateDescription();
			}
		}
	}

	/// <summary>
	/// A positive uid binds and shows that item as the material and marks it selected in the list;
	/// any other value clears the slot. A positive uid that is not in the inventory leaves the card
	/// as it was but still refreshes the description.
	/// </summary>
	public void SetupMaterial(int uid)
	{
		if(uid > 0)
		{
			EquipInfo equipInfo = EquipInven.Instance.GetEquipInfo(uid);
			
			if(equipInfo != null && _materialItemCard != null)
			{
				_materialItemCard.UpdateCard(uid);
				
				_materialItemCard.gameObject.SetActive(true);

				_equipListUI.SelectCardUID = uid;
			}
		}
		else
		{
			if(_materialItemCard != null)
			{
				_materialItemCard.ClearUID();
				
				_materialItemCard.gameObject.SetActive(false);

				_equipListUI.SelectCardUID = 0;
			}
		}
		
		UpdateDescription();
	}

	private void UpdateDescription()
	{
		if(_baseItemCard != null && _materialItemCard != null)
		{
			OptionTableData tableData = null;

			EquipInfo equipInfo = EquipInven.Instance.GetEquipInfo(_baseItemCard.Uid);

			if(_materialItemCard.Uid == 0) // 재료가 없으면
			{
				if(_lblAllOptions == null)
				{
					_lblAllOptions = new UILabel[MAX_OPTION][];

					_lblAllOptions[0] = _lblMainOptions;		// main
					_lblAllOptions[1] = _lblSubOption1s;		// sub1
					_lblAllOptions[2] = _lblSubOption2s;		// sub2
					_lblAllOptions[3] = _lblSubOption3s;		// sub3
					_lblAllOptions[4] = _lblSubOption4s;		// sub4
					_lblAllOptions[5] = _lblPrefixOptions;		// prefix
				}

				// Hides the name and increase labels of all six rows, while the value labels keep
				// their last text; only rows filled below get their names back.
				for(int i = 0; i < _lblAllOptions.Length; i++)
				{
					// 옵션 이름만 없애고
					_lblAllOptions[i][LABEL_OPTION_NAME].gameObject.SetActive(false);
					
					// 증가값 없앰
					_lblAllOptions[i][LABEL_OPTION_INCREASE].gameObject.SetActive(false);			
				}
				
				// 장비가 선택 되어 있으면 표시
				if(equipInfo != null)
				{
					// Next free row. It advances only for options that have a table entry, so the
					// filled rows sit together with no gaps.
					int lblIndex = 0;

					// 메인
					if(equipInfo.main_option != OptionTypeEnum.kNONE_OPTION)
					{
						tableData = OptionTable.GetPropertyFromOptionType(equipInfo.main_option);
						
						if(tableData != null)
						{
							_lblAllOptions[lblIndex][LABEL_OPTION_NAME].gameObject.SetActive(true);
	
							_lblAllOptions[lblIndex][LABEL_OPTION_NAME].text	= tableData.Name;
							// Divide_1 == 100 marks a percentage stored in hundredths, so 1250
							// shows as 12.5%; otherwise the raw value is shown with thousands
							// separators, for example 1,250.
							_lblAllOptions[lblIndex][LABEL_OPTION_VALUE].text	= (tableData.Divide_1 == 100) ? (equipInfo.main_option_value / 100f).ToString("0.##") + "%" : equipInfo.main_option_value.ToString("N0");
							
							lblIndex++;
						}
					}
					
					// 접두어
					if(equipInfo.prefixTableData != null && equipInfo.prefixTableData.Attribute_Type != OptionTypeEnum.kNONE_OPTION)
					{
						tableData = OptionTable.GetPropertyFromOptionType(equipInfo.prefixTableData.Attribute_Type);
						
						if(tableData != null)
						{
							_lblAllOptions[lblIndex][LABEL_OPTION_NAME].gameObject.SetActive(true);
							
							_lblAllOptions[lblIndex][LABEL_OPTION_NAME].text	= tableData.Name;
							_lblAllOptions[lblIndex][LABEL_OPTION_VALUE].text	= (tableData.Divide_1 == 100) ? (equipInfo.prefixTableData.Attribute_Stat / 100f).ToString("0.##") + "%" : equipInfo.prefixTableData.Attribute_Stat.ToString("N0");

							lblIndex++;
						}
					}

					// 서브
					Dictionary<OptionTypeEnum, int> subOptionMap = equipInfo.GetSubOptionMap();
					
					if(subOptionMap != null)
					{
						foreach (KeyValuePair<OptionTypeEnum, int> pair in subOptionMap)
						{
							tableData = OptionTable.GetPropertyFromOptionType(pair.Key);
							
							if(tableData != null)
							{
								_lblAllOptions[lblIndex][LABEL_OPTION_NAME].gameObject.SetActive(true);
								
								_lblAllOptions[lblIndex][LABEL_OPTION_NAME].text	= tableData.Name;
								// Sub options use a different test: Divide_1 == 1 means a flat
								// number, and any other divisor gives a percentage, so 350 with
								// divisor 100 shows 3.5%.
								_lblAllOptions[lblIndex][LABEL_OPTION_VALUE].text	= (tableData.Divide_1 == 1) ? pair.Value.ToString("N0") : ((float)pair.Value / tableData.Divide_1).ToString("0.##") + "%";
								
								lblIndex++;
							}
						}
					}

					// Bonus rate earned from accumulated enchant points, shown next to the point
					// count. With no material the overall rate reads 0% and the material rate
					// reads a dash.
					int enchantRate = EquipItemEnchantPointTable.GetPointRate(equipInfo.enchant_point);
					
					_lblEnchantRate.text = string.Format("{0}%", 0);
					_lblMaterialRate.text = "-";

					if(equipInfo.enchant_point > 0)
						_lblEnchantPoint.text = string.Format("{0} ({1}%)", equipInfo.enchant_point, enchantRate);
					else
						_lblEnchantPoint.text = "0";

					if(_lblNewOptionAlram != null)
						_lblNewOptionAlram.text = string.Empty;

					// A zero price switches the enchant button to its not-selected caption.
					SetEnchantPrice(0);
				}
			}
			else
			{
				EquipInfo equipMaterialInfo = EquipInven.Instance.GetEquipInfo(_materialItemCard.Uid);
				
				if(equipInfo != null && equipMaterialInfo != null)
				{
					if(equipInfo.main_option != OptionTypeEnum.kNONE_OPTION)
					{
						tableData = OptionTable.GetPropertyFromOptionType(equipInfo.main_option);
						
						if(tableData != null)
						{
							// Table value for one more enchant step, looked up by star, current
							// enchant, rarity, slot and option type. It is added to the current
							// value and formatted with the same hundredths rule.
							int increase = EquipItemMainOptionTable.GetAfterEnchantValue(equipInfo.tableData.Star, equipInfo.enchant, equipInfo.equip_rarity, (EquipEnum.Place)equipInfo.tableData.SlotNumber, equipInfo.main_option);

							_lblMainOptions[LABEL_OPTION_INCREASE].gameObject.SetActive(true);

							_lblMainOptions[LABEL_OPTION_INCREASE].text	= (tableData.Divide_1 == 100) ? ((equipInfo.main_option_value + increase) / 100f).ToString("0.##") + "%" : (equipInfo.main_option_value + increase).ToString("N0");
						}
					}
					else
					{
						// NONE
						_lblMainOptions[LABEL_OPTION_NAME].gameObject.SetActive(false);
					}

					// Enchant table row for this base star, current enchant and material star. If
					// no row is found, the rate, price and event labels keep their earlier text.
					EquipItemEnchantTableData enchantData = EquipItemEnchantTable.GetAfterEnchantValue(equipInfo.tableData.Star, equipInfo.enchant, equipMaterialInfo.tableData.Star);

					if(enchantData != null)
					{
						int enchantRate = EquipItemEnchantPointTable.GetPointRate(equipInfo.enchant_point);
						// Enchant_Rate is in hundredths and integer-divided, so a point rate of 10
						// plus an Enchant_Rate of 2550 gives 10 + 25 = 35, capped at 100.
						int enchantMaterialRate  = enchantRate + enchantData.Enchant_Rate / 100;

						if(enchantMaterialRate > 100)
							enchantMaterialRate = 100;

						// An active enchant-up event shows its per-star bonus beside the rate
						// unless the rate is already 100; if the bonus map is null, neither the
						// label nor the badge changes.
						if(UserInfo.Instance.IsActiveEvent(EventID.kItemEnchantUp) && enchantMaterialRate < 100)
						{
							if(UserInfo.Instance._eventList.item_enchant_up_rate != null)
							{
								if(UserInfo.Instance._eventList.item_enchant_up_rate.ContainsKey(equipInfo.tableData.Star))
									_lblEnchantRate.text = string.Format("{0}% (+{1}%)", enchantMaterialRate, UserInfo.Instance._eventList.item_enchant_up_rate[equipInfo.tableData.Star]);
								else
									_lblEnchantRate.text = string.Format("{0}% (+{1}%)", enchantMaterialRate, "not key");
							
								_obj_event.SetActive(true);
							}
						}
						else
						{
							_lblEnchantRate.text = string.Format("{0}%", enchantMaterialRate);

							_obj_event.SetActive(false);
						}

						_lblMaterialRate.text = string.Format("{0}%", enchantData.Enchant_Rate / 100);

						SetEnchantPrice(enchantData.Gold);
					}

					if(_lblNewOptionAlram != null)
					{
						// Notice for the next level. Reaching 20 announces the main option; other
						// multiples of 5 compare the step number with sub_option_count. Going to
						// 15 gives step 3, and with only 2 sub options the bonus-option message is
						// used; otherwise the enchant-option message is used.
						if(equipInfo.enchant + 1 == 20)
						{
							_lblNewOptionAlram.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_lblNewOptionAlram_MainOption");
						}
						else if((equipInfo.enchant + 1) % 5 == 0)
						{
							int nOption = (equipInfo.enchant + 1) / 5;

							if(nOption > equipInfo.sub_option_count)
								_lblNewOptionAlram.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_lblNewOptionAlram_BonusOption");
							else
								_lblNewOptionAlram.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_lblNewOptionAlram_EnchantOption");
						}
						else
						{
							_lblNewOptionAlram.text = string.Empty;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Stores the price and swaps the button captions; if either label is unassigned, it does
	/// nothing, not even storing the price.
	/// </summary>
	private void SetEnchantPrice(int price)
	{
		if(_lblEnchantBtnSelect != null && _txtEnchantBtnDeSelect != null)
		{
			_enchantPrice = price;

			if(price > 0)
			{
				_txtEnchantBtnDeSelect.gameObject.SetActive(false);
				_lblEnchantBtnSelect.gameObject.SetActive(true);

				_lblEnchantBtnSelect.text = price.ToString("N0");
			}
			else
			{
				_txtEnchantBtnDeSelect.gameObject.SetActive(true);;
				_lblEnchantBtnSelect.gameObject.SetActive(false);
			}
		}
	}

	public void OnClickEnchant()
	{
		if(EquipInven.Instance)
		{
			// Passes the base uid, the material uid (0 when no material is set) and the price
			// stored by the last UpdateDescription.
			EquipInven.Instance.EnchantItem(null, _baseItemCard.Uid, _materialItemCard.Uid, _enchantPrice);
		}
	}

	public void EnchantResultAni(S2C_Equip_Enchant packetData)
	{
		// Stopping by name first makes a repeated result restart the sequence instead of running
		// two sequences at once.
		StopCoroutine("PlayEnchantAni");
		StartCoroutine("PlayEnchantAni", packetData);
	}

	/// <summary>
	/// Hides the list camera and top bar, polls every 0.1 s until the animation ends and EquipInven
	/// reports IsUpdate, then shows a popup for result 0 or 1 (other codes show none) and restores
	/// both.
	/// </summary>
	private IEnumerator PlayEnchantAni(S2C_Equip_Enchant packetData)
	{
		_equipListUI._scrollItemCamera.gameObject.SetActive(false);
		_aniEnchant.Play();

		TopInfoUI.Instance.Hide();
		
		while(_aniEnchant.isPlaying)
		{
			yield return new WaitForSeconds(0.1f);
		}

		while(!EquipInven.Instance.IsUpdate)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		if(packetData.result == 0)	// 성공
		{
			ManagementPopupUI.Instance.ShowEquipEnchantSuccess(ref packetData.oldEquip, ref packetData.equip);
		}
		else if(packetData.result == 1)	// 실패
		{
			// The fail popup receives the enchant points gained, new minus old.
			ManagementPopupUI.Instance.ShowEquipEnchantFail(packetData.equip.uid, packetData.equip.enchant_point - packetData.oldEquip.enchant_point);
		}

		TopInfoUI.Instance.Show();
		_equipListUI._scrollItemCamera.gameObject.SetActive(true);
	}

	/// <summary>
	/// List clicks (kEnchantList) select, swap or deselect the material: clicking the current
	/// material deselects it, and clicking another card replaces it. A click on the material card
	/// itself clears it. Non-positive uids are ignored.
	/// </summary>
	public void OnClickCard(int cardUid, ManageItemCard.ItemCardType cardType)
	{
		if(cardUid > 0)
		{
			if(_materialItemCard != null)
			{
				if(cardType == ManageItemCard.ItemCardType.kEnchantList)
				{
					if(_materialItemCard.Uid > 0)
					{
						if(_materialItemCard.Uid == cardUid)
						{
							_equipListUI.OnSelectCard(cardUid, false);
							
							SetupMaterial(0);
						}
						else
						{
							_equipListUI.OnSelectCard(_materialItemCard.Uid, false);
							_equipListUI.OnSelectCard(cardUid, true);

							SetupMaterial(cardUid);
						}
					}
					else
					{
						_equipListUI.OnSelectCard(cardUid, true);

						SetupMaterial(cardUid);
					}
				}
		
				if(cardType == ManageItemCard.ItemCardType.kEnchantMaterial)
				{
					if(_materialItemCard.Uid > 0)
					{
						_equipListUI.OnSelectCard(cardUid, false);

						SetupMaterial(0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Back first closes an open enchant result popup, picking the close handler by whether its
	/// success view is active; only when none is open does it clear the material and leave through
	/// ManagementBase.
	/// </summary>
	public override void TopInfoBack()
	{
		if(ManagementPopupUI.Instance
		&& ManagementPopupUI.Instance._equipEnchantPopupUI != null
		&& ManagementPopupUI.Instance._equipEnchantPopupUI.gameObject.activeSelf)
		{
			if(ManagementPopupUI.Instance._equipEnchantPopupUI._objSuccess.activeSelf)
				ManagementPopupUI.Instance._equipEnchantPopupUI.OnClickClose();
			else
				ManagementPopupUI.Instance._equipEnchantPopupUI.OnClickCloseFail();
		}
		else
		{
			SetupMaterial(0);

			base.TopInfoBack();
		}
	}
	
	public void BuyGold()
	{
		// Hands the purchase over to the top bar's gold button handler.
		TopInfoUI.Instance.OnGoldButtonClick();
	}
}
