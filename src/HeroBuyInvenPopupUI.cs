/*
 * Shows the confirmation popup for the next hero inventory extension and carries out the purchase.
 * UpdateDescription picks the HeroItemInvenTableData row for the next purchase and keeps its ID,
 * price and price currency in fields. OnClickExtend reads those fields to choose between three
 * outcomes: a size-limit message, a prompt to go to the shop, or the extension request. The server
 * reply comes back in OnAfterExtend.
 */
using UnityEngine;

/// <summary>
/// Popup that asks the player to confirm a hero inventory extension: the size now, the size after
/// the next purchase step and its cost, from the row of HeroItemInvenTableData after the purchases
/// made so far.
/// </summary>
public class HeroBuyInvenPopupUI : MonoBehaviour
{
	public UILabel _lblBefore;
	public UILabel _lblAfter;
	public UILabel _lblPrice;
	public UISprite _imgPriceIcon;

	/// <summary>
	/// The table row ID of the next purchase. OnClickExtend uses it both for the table lookup and
	/// for the request, so UpdateDescription must have run first.
	/// </summary>
	private int _addInvenId = 0;
	private int _extendPrice = 0;
	/// <summary>
	/// Stays at its previous value when the cost item cannot be found.
	/// </summary>
	private ItemTypeEnum _priceType = ItemTypeEnum.kJewel;

	public void Show()
	{
		gameObject.SetActive(true);
		UpdateDescription();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void UpdateDescription()
	{
		// Rows are numbered by purchase: with 2 extensions already bought, row 3 is read.
		_addInvenId = UserInfo.Instance.UserInfoData.accountInfo.HeroInvenBuyCount + 1;
		int before = UserInfo.Instance.UserInfoData.accountInfo.heroInvenCount;
		HeroItemInvenTableData data = Table<HeroItemInvenTableData>.GetProperty(_addInvenId);

		// A missing row means no further extension exists. The price then shows 0 and the after
		// label stays blank.
		_extendPrice = data != null ? data.CostItemCount : 0;
		if (_lblBefore != null) _lblBefore.text = before.ToString();
		// For example, 40 slots now and an Add_Inven of 5 shows 45.
		if (_lblAfter != null) _lblAfter.text = data != null ? (before + data.Add_Inven).ToString() : string.Empty;
		if (_lblPrice != null) _lblPrice.text = _extendPrice.ToString("N0");

		ItemTableData itemData = data != null ? Table<ItemTableData>.GetProperty(data.CostItemID) : null;
		if (itemData != null)
		{
			// The cost item's type decides whether OnClickExtend compares the price with gold or
			// with gems.
			_priceType = (ItemTypeEnum)itemData.ItemType;
			if (_imgPriceIcon != null) _imgPriceIcon.spriteName = itemData.IconID;
		}
	}

	public void OnClickCancel()
	{
		ManagementPopupUI.Instance.HideAll();
	}

	public void OnClickExtend()
	{
		// The row is looked up again, so pressing the button past the last row shows the limit
		// message instead of sending a request.
		if (Table<HeroItemInvenTableData>.GetProperty(_addInvenId) == null)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgExtendInvenMax"));
			OnClickCancel();
		}
		else if (_priceType == ItemTypeEnum.kGold ? UserInfo.Instance.UserInfoData.gold < _extendPrice : UserInfo.Instance.UserInfoData.gem < _extendPrice)
		{
			NeedMoney();
		}
		else
		{
			// OnAfterExtend receives the server reply for row _addInvenId.
			HeroInven.Instance.HeroInvenExtend(OnAfterExtend, _addInvenId);
		}
	}

	private void OnAfterExtend(object packet)
	{
		S2C_Hero_Inven_Extend result = (S2C_Hero_Inven_Extend)packet;
		// A result of 0 is success. Any other code is shown through the ClientError message
		// format.
		if (result.result == 0)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgExtendInvenSuccess"));
			// The hero management screen is refreshed only when it exists.
			if (HeroManageUI.Instance)
			{
				HeroManageUI.Instance.CheckMaxHeroInven();
				HeroManageUI.Instance.UpdateHeroList();
			}
			OnClickCancel();
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("ClientError"), result.result));
		}
	}

	private void NeedMoney()
	{
		string msg = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgNeedMoney");
		string yesLabel = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgBtnNeedMoney");
		// The message box calls OnClickShop by name, so renaming that method breaks the button.
		MessageBoxUI.Instance.PushMessageBox(msg, gameObject, "OnClickShop", yesLabel);
	}

	public void OnClickShop()
	{
		ManagementPopupUI.Instance.ShopToHide();
		// Opens the gold shop or the gem shop to match the currency of the price.
		if (_priceType == ItemTypeEnum.kGold)
			TopInfoUI.Instance.OnGoldButtonClick();
		else
			TopInfoUI.Instance.OnJewelButtonClick();
	}
}
