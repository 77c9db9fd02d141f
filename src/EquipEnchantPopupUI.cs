/*
 * Result popup for an equipment enchant attempt, with a success panel and a fail panel.
 * ShowSuccess and ShowFail first run Validation until it passes. Validation checks that the
 * inspector label arrays have the expected length (two labels per row on the before side, three on
 * the after side) and that the card references are set, then packs the rows into _OptionAs and
 * _OptionBs; if any check fails, nothing is shown. SetupSuccess fills the before (A) and after (B)
 * columns with the enchant level and the prefix, main and sub options, marks increases and bonus
 * options on B, chooses a notice text from B's enchant level and shows a card for A's uid.
 * SetupFail shows a card and the enchant points gained. The close handlers hide the popups and
 * then either leave the enchant screen or reopen it for the same item.
 */
using UnityEngine;

public class EquipEnchantPopupUI : MonoBehaviour {
	// GameObject
	public GameObject _objSuccess;
	// Text
	public UILabel _txtTitleSuccess;
	public UILabel _txtSubTitleA;
	public UILabel _txtSubTitleB;
	public UILabel _txtSuccessExplain;
	public UILabel _txtBtnOkSuccess;
	// Compare A
	public UILabel[] _lblEnchantA;
	public UILabel[] _lblOptions1A;
	public UILabel[] _lblOptions2A;
	public UILabel[] _lblOptions3A;
	public UILabel[] _lblOptions4A;
	public UILabel[] _lblOptions5A;
	public UILabel[] _lblOptions6A;
	// Compare B
	public UILabel[] _lblEnchantB;
	public UILabel[] _lblOptions1B;
	public UILabel[] _lblOptions2B;
	public UILabel[] _lblOptions3B;
	public UILabel[] _lblOptions4B;
	public UILabel[] _lblOptions5B;
	public UILabel[] _lblOptions6B;
	// Bonus Option
	public UILabel _lblBonusOption;
	/// <summary>
	/// Seven rows per column built by Validation: row 0 holds the enchant level, rows 1 to 6 hold
	/// options in the order they are filled.
	/// </summary>
	private UILabel[][] _OptionAs;
	private UILabel[][] _OptionBs;
	/// <summary>
	/// Label indexes within a row; only B rows have the third, increase label. OPTION_MAX is the
	/// row count, and OPTION_MAX_A and OPTION_MAX_B are the exact label counts each A or B row must
	/// have.
	/// </summary>
	private int OPTION_TITLE = 0;
	private int OPTION_VALUE = 1;
	private int OPTION_INCRE = 2;
	private int OPTION_MAX = 7;
	private int OPTION_MAX_A = 2;
	private int OPTION_MAX_B = 3;

	// GameObject
	public GameObject _objFail;
	// Text
	public UILabel _txtTitleFail;
	public UILabel _lblEnchantPointFail;
	public UILabel _txtBtnOkFail;

	/// <summary>
	/// Set by Validation; while false, Validation runs again on the next ShowSuccess or ShowFail.
	/// </summary>
	private bool _isValidValue = false;

	public GameObject _objEquipCardRoot;
	public GameObject _objEquipCardPrefab;
	/// <summary>
	/// Created from the prefab on the first success and reused after that; the close handler reads
	/// Enchant and Uid from it.
	/// </summary>
	private ManageItemCard _equipCard;
	public GameObject _objEquipCardRootFail;
	private ManageItemCard _equipCardFail;

	private bool _isFirstShow = true;
	/// <summary>
	/// Format string whose {0} receives a row's title or value to mark it as a bonus option; it is
	/// loaded in Localization and reloaded in SetupSuccess if empty.
	/// </summary>
	private string _strBonusOption = string.Empty;

	// Use this for initialization
	void Start () {
	}

	private void Localization() {
		if (_txtTitleSuccess != null) {
			_txtTitleSuccess.text = InGameMessageTable.GetPropertyFromLanguage ("EquipEnchantPopupUI_txtTitleSuccess");
		}
		if (_txtSubTitleA != null) {
			_txtSubTitleA.text = InGameMessageTable.GetPropertyFromLanguage ("EquipEnchantPopupUI_txtSubTitleA");
		}
		if (_txtSubTitleB != null) {
			_txtSubTitleB.text = InGameMessageTable.GetPropertyFromLanguage ("EquipEnchantPopupUI_txtSubTitleB");
		}
		if (_txtSuccessExplain != null) {
			_txtSuccessExplain.text = InGameMessageTable.GetPropertyFromLanguage ("EquipEnchantPopupUI_txtSuccessExplain");
		}
		if (_txtBtnOkSuccess != null) {
			_txtBtnOkSuccess.text = InGameMessageTable.GetPropertyFromLanguage ("EquipEnchantPopupUI_txtBtnOkSuccess");
		}
		if (_txtTitleFail != null) {
			_txtTitleFail.text = InGameMessageTable.GetPropertyFromLanguage ("EquipEnchantPopupUI_txtTitleFail");
		}
		if (_txtBtnOkFail != null) {
			_txtBtnOkFail.text = InGameMessageTable.GetPropertyFromLanguage ("EquipEnchantPopupUI_txtBtnOkFail");
		}
		// Stored instead of applied, because SetupSuccess wraps it around texts that change with
		// each result.
		_strBonusOption = InGameMessageTable.GetPropertyFromLanguage ("EquipEnchantPopupUI_lblBonusOption");
	}
	
	public void Show() {
		if(_isFirstShow) {
			Localization();
			_isFirstShow = false;
		}
		if(!this.gameObject.activeSelf) {
			this.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Nothing is shown when either item is null or validation fails.
	/// </summary>
	public void ShowSuccess(ref EquipInfo EquipA, ref EquipInfo EquipB) {
		if(!_isValidValue) {
			Validation();
		}

		if(_isValidValue && EquipA != null && EquipB != null) {
			Show();
			SetupSuccess(ref EquipA, ref EquipB);
		}
	}

	/// <summary>
	/// The fail panel needs no option rows, but it still requires the full validation to pass.
	/// </summary>
	public void ShowFail(int uid, int getEnchantPoint) {
		if (!_isValidValue) {
			Validation();
		}
		
		if(_isValidValue) {
			Show();
			SetupFail(uid, getEnchantPoint);
		}
	}

	public void Hide() {
		if(this.gameObject.activeSelf) {
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A failed row clears its column flag, but later rows are still checked and assigned;
	/// _isValidValue is true only when every row of both columns and the card references pass.
	/// </summary>
	private void Validation() {
		bool bOptionA = true;
		bool bOptionB = true;
		bool bOptionOther = true;
		// The row tables are rebuilt on each run, so a rerun after a failure starts clean.
		_OptionAs = new UILabel[OPTION_MAX][];
		_OptionBs = new UILabel[OPTION_MAX][];

		if(_lblEnchantA != null &&
		   _lblEnchantA.Length == OPTION_MAX_A && 
		   _lblEnchantA[OPTION_TITLE] != null && 
		   _lblEnchantA[OPTION_VALUE] != null) {
			_OptionAs[0] = _lblEnchantA;
			// Set Title
			if(_lblEnchantA[OPTION_TITLE] != null) {
				// The enchant row title is fixed text, set here once rather than on each result.
				_lblEnchantA[OPTION_TITLE].text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantPopupUI_lblEnchant");
			}
		}
		else {
			bOptionA = false;
		}

		if(_lblOptions1A != null && 
		   _lblOptions1A.Length == OPTION_MAX_A &&
		   _lblOptions1A[OPTION_TITLE] != null && 
		   _lblOptions1A[OPTION_VALUE] != null) {
			_OptionAs[1] = _lblOptions1A;
		}
		else {
			bOptionA = false;
		}
		if(_lblOptions2A != null && 
		   _lblOptions2A.Length == OPTION_MAX_A &&
		   _lblOptions2A[OPTION_TITLE] != null && 
		   _lblOptions2A[OPTION_VALUE] != null) {
			_OptionAs[2] = _lblOptions2A;
		}
		else {
			bOptionA = false;
		}
		if(_lblOptions3A != null && 
		   _lblOptions3A.Length == OPTION_MAX_A &&
		   _lblOptions3A[OPTION_TITLE] != null && 
		   _lblOptions3A[OPTION_VALUE] != null) {
			_OptionAs[3] = _lblOptions3A;
		}
		else {
			bOptionA = false;
		}
		if(_lblOptions4A != null && 
		   _lblOptions4A.Length == OPTION_MAX_A &&
		   _lblOptions4A[OPTION_TITLE] != null && 
		   _lblOptions4A[OPTION_VALUE] != null) {
			_OptionAs[4] = _lblOptions4A;
		}
		else {
			bOptionA = false;
		}
		if(_lblOptions5A != null && 
		   _lblOptions5A.Length == OPTION_MAX_A &&
		   _lblOptions5A[OPTION_TITLE] != null && 
		   _lblOptions5A[OPTION_VALUE] != null) {
			_OptionAs[5] = _lblOptions5A;
		}
		else {
			bOptionA = false;
		}
		if(_lblOptions6A != null && 
		   _lblOptions6A.Length == OPTION_MAX_A &&
		   _lblOptions6A[OPTION_TITLE] != null && 
		   _lblOptions6A[OPTION_VALUE] != null) {
			_OptionAs[6] = _lblOptions6A;
		}
		else {
			bOptionA = false;
		}

		if(_lblEnchantB != null &&
		   _lblEnchantB.Length == OPTION_MAX_B && 
		   _lblEnchantB[OPTION_TITLE] != null && 
		   _lblEnchantB[OPTION_VALUE] != null &&
		   _lblEnchantB[OPTION_INCRE] != null) {
			_OptionBs[0] = _lblEnchantB;
			// Set Title
			if(_lblEnchantB[OPTION_TITLE] != null) {
				_lblEnchantB[OPTION_TITLE].text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantPopupUI_lblEnchant");
			}
		}
		else {
			bOptionB = false;
		}
		
		if(_lblOptions1B != null && 
		   _lblOptions1B.Length == OPTION_MAX_B &&
		   _lblOptions1B[OPTION_TITLE] != null && 
		   _lblOptions1B[OPTION_VALUE] != null &&
		   _lblOptions1B[OPTION_INCRE] != null) {
			_OptionBs[1] = _lblOptions1B;
		}
		else {
			bOptionB = false;
		}
		if(_lblOptions2B != null && 
		   _lblOptions2B.Length == OPTION_MAX_B &&
		   _lblOptions2B[OPTION_TITLE] != null && 
		   _lblOptions2B[OPTION_VALUE] != null &&
		   _lblOptions2B[OPTION_INCRE] != null) {
			_OptionBs[2] = _lblOptions2B;
		}
		else {
			bOptionB = false;
		}
		if(_lblOptions3B != null && 
		   _lblOptions3B.Length == OPTION_MAX_B &&
		   _lblOptions3B[OPTION_TITLE] != null && 
		   _lblOptions3B[OPTION_VALUE] != null &&
		   _lblOptions3B[OPTION_INCRE] != null) {
			_OptionBs[3] = _lblOptions3B;
		}
		else {
			bOptionB = false;
		}
		if(_lblOptions4B != null && 
		   _lblOptions4B.Length == OPTION_MAX_B &&
		   _lblOptions4B[OPTION_TITLE] != null && 
		   _lblOptions4B[OPTION_VALUE] != null &&
		   _lblOptions4B[OPTION_INCRE] != null) {
			_OptionBs[4] = _lblOptions4B;
		}
		else {
			bOptionB = false;
		}
		if(_lblOptions5B != null && 
		   _lblOptions5B.Length == OPTION_MAX_B &&
		   _lblOptions5B[OPTION_TITLE] != null && 
		   _lblOptions5B[OPTION_VALUE] != null &&
		   _lblOptions5B[OPTION_INCRE] != null) {
			_OptionBs[5] = _lblOptions5B;
		}
		else {
			bOptionB = false;
		}
		if(_lblOptions6B != null && 
		   _lblOptions6B.Length == OPTION_MAX_B &&
		   _lblOptions6B[OPTION_TITLE] != null && 
		   _lblOptions6B[OPTION_VALUE] != null &&
		   _lblOptions6B[OPTION_INCRE] != null) {
			_OptionBs[6] = _lblOptions6B;
		}
		else {
			bOptionB = false;
		}

		// The prefab and both card roots are needed, since SetupSuccess and SetupFail instantiate
		// the card under them without further checks.
		if(_objEquipCardPrefab == null ||
		   _objEquipCardRoot == null || 
		   _objEquipCardRootFail == null) {
			bOptionOther = false;
		}

		_isValidValue = (bOptionA && bOptionB && bOptionOther);
	}

	private void SetupSuccess(ref EquipInfo equipA, ref EquipInfo equipB) {
		if(equipA != null && equipB != null) {
			// Success and fail share one popup, so the other panel is turned off explicitly.
			_objSuccess.SetActive(true);
			_objFail.SetActive(false);

			// iOption is shared by prefix, main and sub options, so more than six shown lines
			// would index past the row arrays.
			int iOption = 1;
			int iValue = 0;
			OptionTableData optionData = null;

			// All option rows but the enchant row (row 0) start hidden; only rows filled below are
			// shown again, so rows from an earlier result do not linger.
			for(int i = 0; i < OPTION_MAX; i++) {
				_OptionAs[i][OPTION_TITLE].gameObject.SetActive(i == 0);
				_OptionBs[i][OPTION_TITLE].gameObject.SetActive(i == 0);
				// Increase labels start hidden and are shown again only where B's value is higher
				// than A's.
				_OptionBs[i][OPTION_INCRE].gameObject.SetActive(false);
			}
			
			// A
			_lblEnchantA[OPTION_VALUE].text = string.Format("+{0}", equipA.enchant);
			// 1. Prefix
			if(equipA.prefix_table_id > 0 && equipA.prefixTableData != null && 
			   equipA.prefixTableData.Attribute_Type != OptionTypeEnum.kNONE_OPTION) {
				// A prefix row is used only when the id is positive, its data exists, its type is
				// not kNONE_OPTION and the option table knows the type; otherwise no row is
				// consumed.
				optionData = OptionTable.GetPropertyFromOptionType(equipA.prefixTableData.Attribute_Type);
				if(optionData != null) {
					_OptionAs[iOption][OPTION_TITLE].gameObject.SetActive(true);
					_OptionAs[iOption][OPTION_TITLE].text = optionData.Name;
					// A divisor of 100 shows a percentage, for example Attribute_Stat 1250 gives
					// "12.5%"; any other divisor shows the raw stat, 1250 giving "1,250".
					_OptionAs[iOption][OPTION_VALUE].text = optionData.Divide_1 == 100 ? (equipA.prefixTableData.Attribute_Stat / 100f).ToString("0.##")+"%" 
						: equipA.prefixTableData.Attribute_Stat.ToString("N0");
					iOption++;
				}
			}
			// 2. Main
			if(equipA.main_option != OptionTypeEnum.kNONE_OPTION) {
				optionData = OptionTable.GetPropertyFromOptionType(equipA.main_option);
				if(optionData != null) {
					_OptionAs[iOption][OPTION_TITLE].gameObject.SetActive(true);
					_OptionAs[iOption][OPTION_TITLE].text = optionData.Name;
					_OptionAs[iOption][OPTION_VALUE].text = optionData.Divide_1 == 100 ? (equipA.main_option_value / 100f).ToString("0.##")+"%" 
						: equipA.main_option_value.ToString("N0");
					iOption++;
				}
			}
			// 3. Sub
			System.Collections.Generic.Dictionary<OptionTypeEnum, int> subOption = equipA.GetSubOptionMap();
			if(subOption != null) {
				foreach(System.Collections.Generic.KeyValuePair<OptionTypeEnum, int> kvp in subOption) {
					optionData = OptionTable.GetPropertyFromOptionType(kvp.Key);
					if(optionData != null) {
						_OptionAs[iOption][OPTION_TITLE].gameObject.SetActive(true);
						_OptionAs[iOption][OPTION_TITLE].text = optionData.Name;
						// Sub options use the opposite test: a divisor of 1 shows the integer, and
						// any other divisor divides, so 350 with divisor 100 gives "3.5%" and with
						// 1000 gives "0.35%".
						_OptionAs[iOption][OPTION_VALUE].text = optionData.Divide_1 == 1 ? kvp.Value.ToString("N0") 
							: ((float)kvp.Value / (float)optionData.Divide_1).ToString("0.##")+"%";
						iOption++;
					}
				}
			}

			// B
			iOption = 1;
			iValue = 0;
			bool bIsSetBonusOption = false;
			_lblEnchantB[OPTION_VALUE].text = string.Format("+{0}", equipB.enchant);
			if(_strBonusOption == string.Empty) {
				_strBonusOption = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantPopupUI_lblBonusOption");
			}
			
			// 1. Prefix
			if(equipB.prefix_table_id > 0 && equipB.prefixTableData != null && 
			   equipB.prefixTableData.Attribute_Type != OptionTypeEnum.kNONE_OPTION) {
				optionData = OptionTable.GetPropertyFromOptionType(equipB.prefixTableData.Attribute_Type);
				if(optionData != null) {
					_OptionBs[iOption][OPTION_TITLE].gameObject.SetActive(true);
					_OptionBs[iOption][OPTION_TITLE].text = optionData.Name;
					_OptionBs[iOption][OPTION_VALUE].text = optionData.Divide_1 == 100 ? (equipB.prefixTableData.Attribute_Stat / 100f).ToString("0.##")+"%" 
						: equipB.prefixTableData.Attribute_Stat.ToString("N0");
					// An increase is shown only for the same prefix id and a positive difference;
					// for example stats 1000 in A and 1200 in B with divisor 100 give "(+2%)".
					if(equipA.prefix_table_id == equipB.prefix_table_id) {
						iValue = equipB.prefixTableData.Attribute_Stat - equipA.prefixTableData.Attribute_Stat;
						if(iValue > 0) {
							_OptionBs[iOption][OPTION_INCRE].gameObject.SetActive(true);
							_OptionBs[iOption][OPTION_INCRE].text = string.Format("(+{0})", optionData.Divide_1 == 100 ? (iValue / 100f).ToString("0.##")+"%" 
								: iValue.ToString("N0"));
						}
					}
					else if (equipA.prefix_table_id > 0) {
						// 접두옵션 다르면 보너스 옵션
						_OptionBs[iOption][OPTION_TITLE].text = string.Format(_strBonusOption, _OptionBs[iOption][OPTION_TITLE].text);
						_OptionBs[iOption][OPTION_VALUE].text = string.Format(_strBonusOption, _OptionBs[iOption][OPTION_VALUE].text);
						bIsSetBonusOption = true;
					}
					else {
						// 원본장비가 접두가 없으면 계산 안함
					}
					iOption++;
				}
			}
			// 2. Main
			if(equipB.main_option != OptionTypeEnum.kNONE_OPTION) {
				optionData = OptionTable.GetPropertyFromOptionType(equipB.main_option);
				if(optionData != null) {
					_OptionBs[iOption][OPTION_TITLE].gameObject.SetActive(true);
					_OptionBs[iOption][OPTION_TITLE].text = optionData.Name;
					_OptionBs[iOption][OPTION_VALUE].text = optionData.Divide_1 == 100 ? (equipB.main_option_value / 100f).ToString("0.##")+"%" 
						: equipB.main_option_value.ToString("N0");
					// The main option is compared by type; a lower or equal B value shows no
					// increase label.
					if(equipA.main_option == equipB.main_option) {
						iValue =  equipB.main_option_value - equipA.main_option_value;
						if(iValue > 0) {
							_OptionBs[iOption][OPTION_INCRE].gameObject.SetActive(true);
							_OptionBs[iOption][OPTION_INCRE].text = string.Format("(+{0})", optionData.Divide_1 == 100 ? (iValue / 100f).ToString("0.##")+"%" 
								: iValue.ToString("N0"));
						}
					}
					else if(equipA.main_option == OptionTypeEnum.kNONE_OPTION) {
						// 원본장비에 주옵션이 없으면 보너스 옵션
						_OptionBs[iOption][OPTION_TITLE].text = string.Format(_strBonusOption, _OptionBs[iOption][OPTION_TITLE].text);
						_OptionBs[iOption][OPTION_VALUE].text = string.Format(_strBonusOption, _OptionBs[iOption][OPTION_VALUE].text);
						bIsSetBonusOption = true;
					}
					else {
						// Nothing
					}
					iOption++;
				}
			}
			// 3. Sub
			System.Collections.Generic.Dictionary<OptionTypeEnum, int> subOptionB = equipB.GetSubOptionMap();
			if(subOptionB != null) {
				foreach(System.Collections.Generic.KeyValuePair<OptionTypeEnum, int> kvp in subOptionB) {
					optionData = OptionTable.GetPropertyFromOptionType(kvp.Key);
					if(optionData != null) {
						_OptionBs[iOption][OPTION_TITLE].gameObject.SetActive(true);
						_OptionBs[iOption][OPTION_TITLE].text = optionData.Name;
						_OptionBs[iOption][OPTION_VALUE].text = optionData.Divide_1 == 1 ? kvp.Value.ToString("N0") 
							: ((float)kvp.Value / (float)optionData.Divide_1).ToString("0.##")+"%";

						// Sub options are matched by type against A's map; for example, A with 300
						// and B with 450 of the same type and divisor 1 show "(+150)".
						if(subOption.ContainsKey(kvp.Key)) {
							iValue = kvp.Value - subOption[kvp.Key];
							if(iValue > 0) {
								_OptionBs[iOption][OPTION_INCRE].gameObject.SetActive(true);
								_OptionBs[iOption][OPTION_INCRE].text = string.Format("(+{0})", optionData.Divide_1 == 1 ? iValue.ToString("N0") 
									: ((float)iValue / (float)optionData.Divide_1).ToString("0.##")+"%");
							}
						}
						else {
							// 서브가 다르면 보너스 옵션
							_OptionBs[iOption][OPTION_TITLE].text = string.Format(_strBonusOption, _OptionBs[iOption][OPTION_TITLE].text);
							_OptionBs[iOption][OPTION_VALUE].text = string.Format(_strBonusOption, _OptionBs[iOption][OPTION_VALUE].text);
							bIsSetBonusOption = true;
						}
						iOption++;
					}
				}
			}

			// 보너스 옵션 텍스트
			if(equipB.enchant == 20) {
				_lblBonusOption.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_lblNewOptionAlram_MainOption");
			} else if(equipB.enchant % 5 == 0) {
				if(bIsSetBonusOption) {
					_lblBonusOption.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_lblNewOptionAlram_BonusOption");
				} else {
					_lblBonusOption.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_lblNewOptionAlram_EnchantOption");
				}
			} else {
				_lblBonusOption.text = string.Empty;
			}

			// Card
			if(_equipCard == null) {
				// The card is created under its root on first use; its collider is disabled so it
				// takes no touches.
				GameObject cardObj = NGUITools.AddChild(_objEquipCardRoot, _objEquipCardPrefab);
				_equipCard = cardObj.GetComponent<ManageItemCard>();
				if(_equipCard != null) {
					_equipCard.GetCollider.enabled = false;
				}
			}
			if(_equipCard != null) {
				// The card shows item A's uid, and OnClickClose later uses that card's Uid and
				// Enchant.
				_equipCard.UpdateCard(equipA.uid);
			}

			// etc
			subOption.Clear();
			subOptionB.Clear();
			subOption = null;
			subOptionB = null;
		}
	}

	private void SetupFail(int uid, int getEnchantPoint) {
		_objSuccess.SetActive(false);
		_objFail.SetActive(true);
		// Card
		if(_equipCardFail == null) {
			GameObject cardObj = NGUITools.AddChild(_objEquipCardRootFail, _objEquipCardPrefab);
			_equipCardFail = cardObj.GetComponent<ManageItemCard>();
			if(_equipCardFail != null) {
				_equipCardFail.GetCollider.enabled = false;
			}
		}
		// When the uid or the gained points are not positive, the popup closes right away through
		// OnClickCloseFail, which reads the fail card.
		if(_equipCardFail != null && uid > 0 && getEnchantPoint > 0) {
			_equipCardFail.UpdateCard(uid);
			string message = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantPopupUI_lblEnchantPointFail");
			// The message's {0} receives the enchant points gained.
			_lblEnchantPointFail.text = string.Format(message, getEnchantPoint);
		}
		else {
			OnClickCloseFail();
		}
	}
	
	public void OnClickClose() {
		ManagementPopupUI.Instance.HideAll();
		// The card's enchant is compared with the global table's ItemEnchantMaxLevel entry: at
		// that level the enchant screen is left through TopInfoBack; otherwise it is set up again
		// for the same uid.
		if(_equipCard.Enchant == Table<GlobalTableData>.GetProperty("ItemEnchantMaxLevel").Note) {
			EquipEnchantUI.Instance.TopInfoBack();
		}
		else {
			EquipEnchantUI.Instance.Setup(_equipCard.Uid);
		}
	}
	
	public void OnClickCloseFail() {
		ManagementPopupUI.Instance.HideAll();
		// Here the level is compared with the literal 20, the same level at which SetupSuccess
		// shows the main-option notice.
		if(_equipCardFail.Enchant == 20) {
			EquipEnchantUI.Instance.TopInfoBack();
		}
		else {
			EquipEnchantUI.Instance.Setup(_equipCardFail.Uid);
		}
	}
}
