using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One product slot of the Android shop list; Setup fills it from its table row, and the event,
/// cooldown and buy-count overlays from the shop info reply are applied on top of that.
/// </summary>
public class ShopUIAosSlot : MonoBehaviour
{
	public UILabel _labelName;
	public UILabel _label_ShopUI_Price_Before;
	public UILabel _label_ShopUI_Price_After;
	public UILabel _label_ShopUI_Sale_Persent;
	public UILabel _label_ShopUI_Bonus_After;
	public UILabel _label_ShopUI_Limit_day;
	public UILabel _label_ShopUI_Buy_Count;
	public UISprite _iconPriceType;
	public UISprite _productImage;
	public UISprite _iconPresent;
	public UISprite _sp_ShopUI_Price_Delete;
	public UISprite _sp_ShopUI_Event;
	public UISprite _sp_ShopUI_Sale;
	public UIDragCamera _dragCamera;

	public StoreAOSTableData _slotData;

	private bool _isFree;
	private IEnumerator _expireRoutine;

	/// <summary>A product with no price is bought without asking.</summary>
	public bool isFree
	{
		get { return _isFree; }
		set { _isFree = value; }
	}

	public void Setup(StoreAOSTableData data, UIDraggableCamera camera, bool isEventShop)
	{
		if (data == null || camera == null)
			return;

		_slotData = data;
		_dragCamera.draggableCamera = camera;
		InitEventToolUI();

		// Gift products are hidden when the CDN info turns presents off.
		if (ClientSocket.Instance._cdnInfo != null && _slotData.Gift_Type == 1 && !ClientSocket.Instance._cdnInfo.ui_present)
		{
			gameObject.SetActive(false);
			return;
		}

		_labelName.text = string.IsNullOrEmpty(_slotData.Name) ? string.Empty : _slotData.Name;
		_productImage.spriteName = _slotData.Item_Icon;
		_iconPresent.gameObject.SetActive(_slotData.Gift_Type == 1);

		int price = _slotData.Sell_Item_ID != 0 ? _slotData.Sell_Item_Count : _slotData.Won;
		_isFree = price <= 0;

		// A product sold for an item shows that item's icon; one sold for money shows the won sign.
		_iconPriceType.gameObject.SetActive(true);
		if (_slotData.Sell_Item_ID != 0)
		{
			ItemTableData property = Table<ItemTableData>.GetProperty(_slotData.Sell_Item_ID);
			_iconPriceType.spriteName = property != null ? property.IconID : string.Empty;
		}
		else
		{
			_iconPriceType.spriteName = "KR";
		}

		_label_ShopUI_Price_Before.gameObject.SetActive(true);
		_label_ShopUI_Price_Before.text = _isFree ? InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_Free") : price.ToString("N0");
	}

	public void InitEventToolUI()
	{
		_label_ShopUI_Price_After.gameObject.SetActive(false);
		_sp_ShopUI_Price_Delete.gameObject.SetActive(false);
		_label_ShopUI_Bonus_After.gameObject.SetActive(false);
		_label_ShopUI_Sale_Persent.gameObject.SetActive(false);
		_sp_ShopUI_Sale.gameObject.SetActive(false);
		_sp_ShopUI_Event.gameObject.SetActive(false);
		_label_ShopUI_Limit_day.gameObject.SetActive(false);
		_label_ShopUI_Buy_Count.gameObject.SetActive(false);
	}

	/// <summary>
	/// A sale shows its price, with the table price struck through, its discount and its bonus.
	/// </summary>
	public void SetupEventData(Normal_Event data)
	{
		_sp_ShopUI_Event.gameObject.SetActive(true);

		if (data.sale_percent > 0)
		{
			_sp_ShopUI_Sale.gameObject.SetActive(true);
			_label_ShopUI_Sale_Persent.gameObject.SetActive(true);
			_label_ShopUI_Sale_Persent.text = data.sale_percent.ToString() + "%";
		}

		if (data.sale_count > 0)
		{
			_sp_ShopUI_Sale.gameObject.SetActive(true);
			_sp_ShopUI_Price_Delete.gameObject.SetActive(true);
			_label_ShopUI_Price_After.gameObject.SetActive(true);
			_label_ShopUI_Price_Before.text = data.sale_count.ToString("N0");
			_label_ShopUI_Price_After.text = _slotData.Sell_Item_Count.ToString("N0");
		}

		if (data.bonus_count > 0)
		{
			_label_ShopUI_Bonus_After.gameObject.SetActive(true);
			_label_ShopUI_Bonus_After.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_Bonus_Label"), data.bonus_count.ToString("N0"));
		}
	}

	/// <summary>
	/// A product in its cooldown shows the time left instead of its price until it can be bought
	/// again.
	/// </summary>
	public void SetupCooltimeData(int cool_time, int buy_count)
	{
		SetupOverrideData(buy_count);

		if (cool_time <= 0)
			return;

		_label_ShopUI_Price_Before.gameObject.SetActive(false);
		_iconPriceType.gameObject.SetActive(false);
		_label_ShopUI_Limit_day.gameObject.SetActive(true);
		if (_expireRoutine != null)
			StopCoroutine(_expireRoutine);
		_expireRoutine = ExpireTime(cool_time);
		StartCoroutine(_expireRoutine);
	}

	public void SetupOverrideData(int buy_count)
	{
		_label_ShopUI_Buy_Count.gameObject.SetActive(buy_count > 0);
		_label_ShopUI_Buy_Count.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_BuyCount"), buy_count);
	}

	private IEnumerator ExpireTime(int coolTime)
	{
		int expireSeconds = coolTime;
		while (0 < expireSeconds)
		{
			_label_ShopUI_Limit_day.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_ShopUI_Limit_day"), GameUtil.GetTimeString(expireSeconds));
			ShopUI.Instance._productRealCoolTime[_slotData.ID] = expireSeconds;
			yield return new WaitForSeconds(1f);
			expireSeconds--;
		}
		ShopUI.Instance._productRealCoolTime.Remove(_slotData.ID);
		_label_ShopUI_Limit_day.gameObject.SetActive(false);
		_label_ShopUI_Price_Before.gameObject.SetActive(true);
		_iconPriceType.gameObject.SetActive(true);
	}

	public void OnClickProduct()
	{
		if (ShopUI.Instance != null && !ShopUI.Instance._presentFriendList.activeSelf && _slotData != null)
		{
			ShopUI.Instance.OnClickProduct(_slotData.ID);
		}
	}
}
