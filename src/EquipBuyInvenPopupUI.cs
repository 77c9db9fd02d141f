/*
 * Shows how much one more purchase of equipment-inventory space would raise the inventory size and
 * what it costs, then asks the server to do it. Show sets the captions on first use, activates the
 * popup and calls UpdateDescription. UpdateDescription reads the account data and the table row
 * for the next purchase step, storing that step id and its price in fields that OnClickExtend
 * uses. OnClickExtend checks the gem balance against the stored price and either shows the
 * need-gem prompt or sends the request with OnAfterExtend as the callback, which branches on the
 * result code.
 */
using UnityEngine;

public class EquipBuyInvenPopupUI : MonoBehaviour {
	// Text
	public UILabel _txtTitle;
	public UILabel _txtBefore;
	public UILabel _txtAfter;
	public UILabel _txtExtendPrice;
	public UILabel _txtAskExtend;
	public UILabel _txtBtnCancel;
	public UILabel _txtBtnExtend;

	// Compare
	public UILabel _lblBefore;
	public UILabel _lblAfter;
	public UILabel _lblPrice;

	// PriceIcon
	public UISprite _imgPriceIcon;
	
	// Current
	private int _addInvenId = 0;
	/// <summary>
	/// Both values are written by UpdateDescription and read by OnClickExtend. The price stays 0
	/// when no table row is found, so the gem check then passes unless the balance is negative.
	/// </summary>
	private int _extendPrice = 0;	

	/// <summary>
	/// Captions are filled on the first Show and kept after that, so Localization runs once per
	/// instance.
	/// </summary>
	private bool _isFirstShow = true;

	// Use this for initialization
	void Start () {
	}
	
	private void Localization() {
		if(_txtTitle != null) {
			_txtTitle.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtTitle");
		}
		if(_txtBefore != null) {
			_txtBefore.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtBefore");
		}
		if(_txtAfter != null) {
			_txtAfter.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtAfter");
		}
		if(_txtExtendPrice != null) {
			_txtExtendPrice.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtExtendPrice");
		}
		if(_txtAskExtend != null) {
			_txtAskExtend.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtAskExtend");
		}
		if(_txtBtnCancel != null) {
			_txtBtnCancel.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtBtnCancel");
		}
		if(_txtBtnExtend != null) {
			_txtBtnExtend.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtBtnExtend");
		}
	}

	public void Show() {
		if(_isFirstShow) {
			Localization();
			_isFirstShow = false;
		}
		if(!this.gameObject.activeSelf) {
			this.gameObject.SetActive(true);
		}
		
		// Recomputed on every Show because the purchase count, and with it the next table row,
		// changes after each successful extension.
		UpdateDescription();
	}
	
	public void Hide() {
		if(this.gameObject.activeSelf) {
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Example: EquipInvenBuyCount 2 selects row 3; with EquipInvenCount 40, Add_Inven 10 and
	/// CostItemCount 1500, the labels read 40, 50 and "1,500" (N0 adds group separators for the
	/// current culture).
	/// </summary>
	public void UpdateDescription() {
		if(UserInfo.Instance && 
		   UserInfo.Instance.UserInfoData != null && 
		   UserInfo.Instance.UserInfoData.accountInfo != null) {
			_extendPrice = 0;
			// The next purchase step is the number of past purchases plus one; the same id is sent
			// to the server in OnClickExtend.
			_addInvenId = UserInfo.Instance.UserInfoData.accountInfo.EquipInvenBuyCount + 1;
			int nBeforeInven = UserInfo.Instance.UserInfoData.accountInfo.EquipInvenCount;
			
			if(_lblBefore != null) {
				_lblBefore.text = nBeforeInven.ToString();
			}
			// The table is read only when both labels exist, so without them the price stays 0.
			if(_lblAfter != null &&
			   _lblPrice != null) {
				// Equip Inven
				EquipItemInvenTableData data = Table<EquipItemInvenTableData>.GetProperty(_addInvenId);
				if(data != null) {
					_extendPrice = data.CostItemCount;
					_lblAfter.text = (nBeforeInven + data.Add_Inven).ToString();
					_lblPrice.text = _extendPrice.ToString("N0");
					
					if(_imgPriceIcon != null) {
						ItemTableData itemData = Table<ItemTableData>.GetProperty(data.CostItemID);
						if(itemData != null) {
							_imgPriceIcon.spriteName = itemData.IconID;
						}
					}
				}
				else {
					// No row for this step: the after value is cleared and the price shows the
					// reset value "0".
					_lblAfter.text = string.Empty;
					_lblPrice.text = _extendPrice.ToString();
				}
			}
		}
		else {
			// Without account data the init-fail error is reported and the popup is closed at
			// once.
			ClientError((int)S2C_Equip_Inven_Extend.ResultType.ERROR_INIT_FAIL);
			OnClickCancel();
		}
	}

	/// <summary>
	/// Closes every managed popup when the popup manager exists; otherwise hides just this one.
	/// </summary>
	public void OnClickCancel() {
		if(ManagementPopupUI.Instance) {
			ManagementPopupUI.Instance.HideAll();
		}
		else {
			Hide();
		}
	}

	public void OnClickExtend() {
		// Uses the price from the last UpdateDescription; when gems are short no request is sent.
		if(UserInfo.Instance.UserInfoData.gem < _extendPrice) {
			NeedGem();
		}
		else {
			if(EquipInven.Instance) {
				EquipInven.Instance.EquipInvenExtend(OnAfterExtend, _addInvenId);
			}
		}
	}
	
	private void OnAfterExtend(object packet) {
		if((packet != null)) {
			S2C_Equip_Inven_Extend packetData = (S2C_Equip_Inven_Extend)packet;
			if(packetData != null) {
				if(packetData.result == (int)S2C_Equip_Inven_Extend.ResultType.SUCCESS) {
					if(MessageBoxUI.Instance) {
						string msg = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgExtendInvenSuccess");
						MessageBoxUI.Instance.PushMessageBox(msg);
					}
					
					// Update Manage UI
					if(HeroManageUI.Instance) {
						HeroManageUI.Instance.CheckMaxEquipInven();
						if(ManagementUI.Instance && 
						   ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroManageUI) {
							HeroManageUI.Instance.RefreshItemList();
						}
					}
					// After a success the popup closes; the next Show recomputes the next step.
					OnClickCancel();
				}
				else if(packetData.result == (int)S2C_Equip_Inven_Extend.ResultType.ERROR_NOT_ENOUGH_GEM) {
					NeedGem();
				}
				else if(packetData.result == (int)S2C_Equip_Inven_Extend.ResultType.ERROR_EXTEND_MAX) {
					if(MessageBoxUI.Instance) {
						string msg = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgExtendInvenMax");
						MessageBoxUI.Instance.PushMessageBox(msg);
					}
					OnClickCancel();
				}
				else {
					// Unhandled result codes go to ClientError, and the popup stays open.
					ClientError(packetData.result);
				}
			}
		}
	}
	
	public void NeedGem() {
		if(MessageBoxUI.Instance) {
			string msg = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgNeedMoney");
			string yesLabel = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgBtnNeedMoney");
			// The yes button refers to OnClickGemShop by its name string, so renaming that method
			// needs this string changed too.
			MessageBoxUI.Instance.PushMessageBox(msg, this.gameObject, "OnClickGemShop", yesLabel);
		}
	}
	
	/// <summary>
	/// Does nothing unless both the top bar and the popup manager exist.
	/// </summary>
	public void OnClickGemShop() {
		if(TopInfoUI.Instance &&
		   ManagementPopupUI.Instance) {
			ManagementPopupUI.Instance.ShopToHide();
			TopInfoUI.Instance.OnJewelButtonClick();
		}
	}

	/// <summary>
	/// Errors are forwarded only while the management screen shows the hero tab; ERROR_PASS and
	/// ERROR_INIT_FAIL get their own codes and all others map to a generic server error.
	/// </summary>
	private void ClientError(int errorType) {
		if(ManagementUI.Instance && HeroManageUI.Instance &&
		   ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroManageUI) {
			switch((S2C_Equip_Inven_Extend.ResultType)errorType) {
			case S2C_Equip_Inven_Extend.ResultType.ERROR_PASS:
				HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kServerPass);
				break;
			case S2C_Equip_Inven_Extend.ResultType.ERROR_INIT_FAIL:
				HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kEquipBuyInvenPopupInitFail);
				break;
			default:
				HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kServerError);
				break;
			}
		}
	}
}
