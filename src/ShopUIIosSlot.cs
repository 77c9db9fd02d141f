/*
 * Drives one product slot in the shop list: Setup fills names, bonus, icon, price and tooltip from
 * a StoreIOSTableData row, and hides the slot for switched-off items or for gifts when present UI
 * is disabled. Calls that come later layer extra state on top. SetupEventData shows sale and bonus
 * overlays, CheckPeriod hides the slot outside its date window, and SetupCooltimeData swaps the
 * price for a per-second countdown that it mirrors into ShopUI._productRealCoolTime. Event-store
 * slots also run a coroutine that counts down the remaining purchase limit. Clicks are forwarded
 * to ShopUI by slot ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ShopUIIosSlot : MonoBehaviour
{
	/// <summary>
	/// Matches the 0/1 values of the data's Item_OnOff field, where 1 means off.
	/// </summary>
	public enum ItemBenerOnOffEnum
	{
		kOff = 0,
		kOn = 1
	}

	/// <summary>
	/// Matches Gift_Type, where 1 marks a gift item that Setup can hide.
	/// </summary>
	public enum ItemGiftTypeEnum
	{
		kNormal,
		kGift
	}

	public enum ItemOnOffEnum
	{
		kOn = 0,
		kOff = 1
	}

	/// <summary>
	/// Cast from the int state passed to CheckPeriod; the start states hide the slot before the
	/// date and the limit states hide it after.
	/// </summary>
	private enum PERIODSTATE
	{
		NONE = -1,
		STARTPERIOD,
		LIMITPERIOD,
		FIRSTTIMESTARTPERIOD,
		FIRSTTIMELIMITPERIOD
	}

	public UILabel _labelName;

	public UILabel _limitPeriodLabel;

	public UILabel _label_ShopUI_Bonus_After;

	public UILabel _label_ShopUI_Bonus_Before;

	public UILabel _label_ShopUI_Price_After;

	public UILabel _label_ShopUI_Price_Before;

	public UILabel _label_ShopUI_Sale_Persent;

	public UILabel _label_ShopUI_Limit_day;

	public UILabel _label_ShopUI_Sub_Name;

	public UILabel _label_ShopUI_ToolTip_Explain;

	public UILabel _label_ShopUI_Bener_Text;

	public UISprite _iconPriceType;

	public UISprite _productImage;

	public UISprite _iconAddImage;

	public UISprite _iconPresent;

	public UISprite _sp_ShopUI_Bonus_Delete;

	public UISprite _sp_ShopUI_Price_Delete;

	public UISprite _sp_ShopUI_Event;

	public UISprite _sp_ShopUI_Sale;

	public UISprite _sp_ShopUI_ToolTip;

	public UIAtlas _shop_atlas1;

	public UIAtlas _shop_atlas2;

	public UIDragCamera _dragCamera;

	public StoreIOSTableData _slotData;

	private bool _isEventStore;

	private bool _isEventShopLimitedCount;

	public UILabel _txtEventStore;

	public UILabel _lblEventStoreCnt;

	private EventStoreTableData _eventStoreData;

	/// <summary>
	/// Remaining event purchase count, kept fractional so per-second decrements smaller than one
	/// still add up.
	/// </summary>
	private float _eventStoreLimitCnt;

	private bool _isFree;

	private DateTime _updateTime;

	/// <summary>
	/// Cool time last passed to ExpireTime; -1 after Reset forces the next countdown to start from
	/// scratch.
	/// </summary>
	private long _expireTime;

	private int _expireTimeUid;

	private long expireSeconds;

	private IEnumerator _expireRoutine;

	public bool isFree
	{
		get
		{
			return _isFree;
		}
		set
		{
			_isFree = value;
		}
	}

	/// <summary>
	/// Unity stops coroutines when the object is disabled, so a limit countdown that was still
	/// running left the flag true and is restarted here.
	/// </summary>
	private void OnEnable()
	{
		if (_isEventStore && _isEventShopLimitedCount)
		{
			if (0f < _eventStoreLimitCnt)
			{
				_eventStoreLimitCnt -= 1f;
			}
			StopCoroutine("EventShopLimitedCount");
			StartCoroutine("EventShopLimitedCount");
		}
	}

	/// <summary>
	/// Does nothing unless both data and camera are non-null, and must run before SetupEventData,
	/// which reads _slotData and the bonus label's active state.
	/// </summary>
	public void Setup(StoreIOSTableData data, UIDraggableCamera camera, bool isEventShop)
	{
		if (data != null && camera != null)
		{
			_slotData = data;
			_dragCamera.draggableCamera = camera;
			_isEventStore = isEventShop;
			// Hides every event overlay first so a reused slot does not keep sale or bonus
			// markings from its previous item.
			InitEventToolUI();
			_isFree = false;
			// An off item, or a gift when the CDN config disallows the present UI, deactivates the
			// whole slot and skips the rest of the setup.
			if (_slotData.Item_OnOff == 1)
			{
				base.gameObject.SetActive(false);
				return;
			}
			if (ClientSocket.Instance._cdnInfo != null && _slotData.Gift_Type == 1 && !ClientSocket.Instance._cdnInfo.ui_present)
			{
				base.gameObject.SetActive(false);
				return;
			}
			if (_labelName != null)
			{
				if (!string.IsNullOrEmpty(_slotData.Name))
				{
					if (ClientSocket.Instance._loginResult != null && ClientSocket.Instance._loginResult.isIosScreening)
					{
						_labelName.text = _slotData.Name;
					}
					else
					{
						_labelName.text = _slotData.Name;
					}
				}
				else
				{
					_labelName.text = string.Empty;
				}
			}
			if ((bool)_label_ShopUI_Sub_Name && !string.IsNullOrEmpty(_slotData.Star_Text))
			{
				_label_ShopUI_Sub_Name.text = _slotData.Star_Text;
			}
			// Places the bonus label at y -105; SetupEventData lifts it to -93 when a second bonus
			// line is shown.
			if (_slotData.Bonus_Count > 0)
			{
				_label_ShopUI_Bonus_Before.gameObject.SetActive(true);
				_label_ShopUI_Bonus_Before.gameObject.transform.localPosition = new Vector3(0f, -105f, 0f);
				// Tab position 2 uses the gold wording; other tabs use the generic bonus wording.
				if (_slotData.Tab_Pos == 2)
				{
					_label_ShopUI_Bonus_Before.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_Bonus_Label_Gold"), _slotData.Bonus_Count.ToString("N0"));
				}
				else
				{
					_label_ShopUI_Bonus_Before.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_Bonus_Label"), _slotData.Bonus_Count.ToString("N0"));
				}
			}
			else
			{
				_label_ShopUI_Bonus_Before.gameObject.SetActive(false);
			}
			if (_productImage != null)
			{
				// FolderType 2 selects the second atlas; 1 and any other value fall back to the
				// first.
				if (_slotData.FolderType == 1)
				{
					_productImage.atlas = _shop_atlas1;
				}
				else if (_slotData.FolderType == 2)
				{
					_productImage.atlas = _shop_atlas2;
				}
				else
				{
					_productImage.atlas = _shop_atlas1;
				}
				if (ClientSocket.Instance._loginResult != null && ClientSocket.Instance._loginResult.isIosScreening)
				{
					_productImage.gameObject.SetActive(true);
					_productImage.spriteName = _slotData.Item_Icon;
				}
				else
				{
					_productImage.gameObject.SetActive(true);
					_productImage.spriteName = _slotData.Item_Icon;
				}
			}
			if (_iconPriceType != null)
			{
				_iconPriceType.gameObject.SetActive(true);
				// An IOS_ID of "0" marks a product paid with an in-game item, so the icon is that
				// item's icon or hidden when no item is set; store products show a KR or US
				// currency icon chosen by device language.
				if (_slotData.IOS_ID == "0")
				{
					if (_slotData.Sell_Item_ID == 0)
					{
						_iconPriceType.gameObject.SetActive(false);
					}
					else
					{
						ItemTableData property = Table<ItemTableData>.GetProperty(_slotData.Sell_Item_ID);
						if (property != null)
						{
							_iconPriceType.spriteName = property.IconID;
						}
					}
				}
				else if (Application.systemLanguage == SystemLanguage.Korean)
				{
					_iconPriceType.spriteName = "KR";
				}
				else
				{
					_iconPriceType.spriteName = "US";
				}
			}
			if (_label_ShopUI_Price_Before != null)
			{
				_label_ShopUI_Price_Before.gameObject.SetActive(true);
				// No sell item, or a negative count, shows the dollar price with two decimals
				// (4.99 gives "4.99"); otherwise the item count with group separators (12000 gives
				// "12,000" in an English culture).
				if (_slotData.Sell_Item_ID <= 0 || _slotData.Sell_Item_Count < 0)
				{
					_label_ShopUI_Price_Before.text = _slotData.Dollar.ToString("F2");
				}
				else
				{
					_label_ShopUI_Price_Before.text = _slotData.Sell_Item_Count.ToString("N0");
				}
			}
			if (_label_ShopUI_ToolTip_Explain != null)
			{
				_label_ShopUI_ToolTip_Explain.text = _slotData.Item_Tip;
			}
			if (_iconAddImage != null)
			{
				if (ClientSocket.Instance._loginResult != null && ClientSocket.Instance._loginResult.isIosScreening)
				{
					_iconAddImage.enabled = true;
					_iconAddImage.spriteName = _slotData.Add_Text;
				}
				else
				{
					_iconAddImage.enabled = true;
					_iconAddImage.spriteName = _slotData.Add_Text;
				}
			}
			else if (_iconAddImage != null)
			{
				_iconAddImage.enabled = false;
			}
		}
	}

	/// <summary>
	/// Estimates the remaining event stock on the client. It starts from BuyLimitCount and
	/// subtracts elapsed server seconds times BuyLimitRate per hour. With a rate of 360 the count
	/// drops 0.1 per second, so 600 seconds since UpdateTime removes 60. It then keeps draining at
	/// the same rate after random 1 to 6 second waits, since Next's upper bound is exclusive, until
	/// the integer part reaches zero and the label turns to the expired text.
	/// </summary>
	private IEnumerator EventShopLimitedCount()
	{
		if (_isEventStore)
		{
			_isEventShopLimitedCount = true;
			long timeNow = GameUtil.GetServerTimeToSeconds();
			float buyPerSec = (float)_eventStoreData.BuyLimitRate / 3600f;
			_eventStoreLimitCnt = _eventStoreData.BuyLimitCount;
			int maxCountNum = _eventStoreData.BuyLimitMax;
			// Both numbers are padded to nine characters so the label width stays steady as the
			// count shrinks.
			string maxCountStr = maxCountNum.ToString("N0").PadLeft(9);
			_eventStoreLimitCnt -= (float)(timeNow - _eventStoreData.UpdateTime) * buyPerSec;
			_lblEventStoreCnt.text = string.Format("({0} / {1})", ((int)_eventStoreLimitCnt).ToString("N0").PadLeft(9), maxCountStr);
			_lblEventStoreCnt.gameObject.SetActive(true);
			System.Random rnd = new System.Random();
			int rndNum = 0;
			while (0 < (int)_eventStoreLimitCnt)
			{
				rndNum = rnd.Next(1, 7);
				yield return new WaitForSeconds(rndNum);
				_eventStoreLimitCnt -= (float)rndNum * buyPerSec;
				_lblEventStoreCnt.text = string.Format("({0} / {1})", ((int)_eventStoreLimitCnt).ToString("N0").PadLeft(9), maxCountStr);
			}
			_lblEventStoreCnt.text = InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_Expire");
		}
		_isEventShopLimitedCount = false;
	}

	/// <summary>
	/// Deactivates each overlay that SetupEventData or SetupCooltimeData can turn on; null
	/// references are skipped.
	/// </summary>
	public void InitEventToolUI()
	{
		if (_label_ShopUI_Price_After != null)
		{
			_label_ShopUI_Price_After.gameObject.SetActive(false);
		}
		if (_sp_ShopUI_Price_Delete != null)
		{
			_sp_ShopUI_Price_Delete.gameObject.SetActive(false);
		}
		if (_label_ShopUI_Bonus_After != null)
		{
			_label_ShopUI_Bonus_After.gameObject.SetActive(false);
		}
		if (_sp_ShopUI_Bonus_Delete != null)
		{
			_sp_ShopUI_Bonus_Delete.gameObject.SetActive(false);
		}
		if (_label_ShopUI_Sale_Persent != null)
		{
			_label_ShopUI_Sale_Persent.gameObject.SetActive(false);
		}
		if (_sp_ShopUI_Sale != null)
		{
			_sp_ShopUI_Sale.gameObject.SetActive(false);
		}
		if (_sp_ShopUI_Event != null)
		{
			_sp_ShopUI_Event.gameObject.SetActive(false);
		}
		if (_label_ShopUI_Limit_day != null)
		{
			_label_ShopUI_Limit_day.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reads period as digits yyMMdd, with the year taken after 2000, and compares the current
	/// local time with the end of that day. Period 1 and values of 99999999 or more return false
	/// without hiding anything. The value needs at least six digits, or Substring throws. It
	/// returns true only when it has just hidden the slot, so callers can skip further setup.
	/// </summary>
	public bool CheckPeriod(int period, int state)
	{
		if (period == 1)
		{
			return false;
		}
		if (period < 99999999)
		{
			DateTime now = DateTime.Now;
			string text = period.ToString();
			string s = string.Format("20{0}-{1}-{2} 23:59:59", text.Substring(0, 2), text.Substring(2, 2), text.Substring(4, 2));
			DateTime result = DateTime.ParseExact(s, "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
			switch ((PERIODSTATE)state)
			{
			case PERIODSTATE.STARTPERIOD:
			case PERIODSTATE.FIRSTTIMESTARTPERIOD:
				if (now >= result)
				{
					base.gameObject.SetActive(true);
					break;
				}
				base.gameObject.SetActive(false);
				return true;
			case PERIODSTATE.LIMITPERIOD:
			case PERIODSTATE.FIRSTTIMELIMITPERIOD:
				if (now <= result)
				{
					// Inside a limit period the slot stays visible and shows the localized end
					// month and day.
					_limitPeriodLabel.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_limitPeriodLabel2"), result.Month, result.Day);
					break;
				}
				base.gameObject.SetActive(false);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Overlays a running event on a slot already filled by Setup.
	/// </summary>
	public void SetupEventData(Normal_Event data)
	{
		if (_sp_ShopUI_Event != null)
		{
			_sp_ShopUI_Event.gameObject.SetActive(true);
		}
		if (data.sale_percent > 0)
		{
			if (_sp_ShopUI_Sale != null)
			{
				_sp_ShopUI_Sale.gameObject.SetActive(true);
			}
			if (_label_ShopUI_Sale_Persent != null)
			{
				_label_ShopUI_Sale_Persent.gameObject.SetActive(true);
				_label_ShopUI_Sale_Persent.text = data.sale_percent.ToString() + "%";
			}
		}
		// A sale count puts the event value in the original price label, which the strike sprite
		// covers, and the slot's Sell_Item_Count in the after label.
		if (data.sale_count > 0)
		{
			if (_sp_ShopUI_Sale != null)
			{
				_sp_ShopUI_Sale.gameObject.SetActive(true);
			}
			if (_sp_ShopUI_Price_Delete != null)
			{
				_sp_ShopUI_Price_Delete.gameObject.SetActive(true);
			}
			if (_label_ShopUI_Price_After != null)
			{
				_label_ShopUI_Price_After.gameObject.SetActive(true);
				_label_ShopUI_Price_Before.text = data.sale_count.ToString();
				_label_ShopUI_Price_After.text = _slotData.Sell_Item_Count.ToString();
			}
		}
		// Skipped when the event has no bonus or the slot's bonus is negative; the strike-through
		// on the old bonus appears only if the slot had a positive bonus.
		if (data.bonus_count <= 0 || _slotData.Bonus_Count < 0)
		{
			return;
		}
		if (_sp_ShopUI_Bonus_Delete != null && _slotData.Bonus_Count > 0)
		{
			_sp_ShopUI_Bonus_Delete.gameObject.SetActive(true);
		}
		// Moves the existing bonus line up so the event bonus line fits below it.
		if (_label_ShopUI_Bonus_Before.gameObject.activeSelf)
		{
			_label_ShopUI_Bonus_Before.transform.localPosition = new Vector3(0f, -93f, 0f);
		}
		if (_label_ShopUI_Bonus_After != null)
		{
			_label_ShopUI_Bonus_After.gameObject.SetActive(true);
			_label_ShopUI_Bonus_After.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_Bonus_Label"), data.bonus_count.ToString("N0"));
		}
	}

	/// <summary>
	/// Ignored while the friend list for sending presents is open.
	/// </summary>
	public void OnClickProduct()
	{
		if (ShopUI.Instance != null && !ShopUI.Instance._presentFriendList.activeSelf)
		{
			// The sold-out box appears only for an event-store slot whose remaining count has gone
			// below zero; zero or positive counts still let the purchase through.
			if (!_isEventStore || _eventStoreLimitCnt == 0f || 0f < _eventStoreLimitCnt)
			{
				if (_slotData != null)
				{
					ShopUI.Instance.OnClickProduct(_slotData.ID);
				}
			}
			else
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_SoldOut"));
			}
		}
	}

	/// <summary>
	/// Zero or negative cool times leave the slot unchanged. A running countdown is stopped first
	/// so each slot has only one.
	/// </summary>
	public void SetupCooltimeData(int cool_time)
	{
		if (cool_time > 0)
		{
			if (_label_ShopUI_Price_Before != null)
			{
				_label_ShopUI_Price_Before.gameObject.SetActive(false);
			}
			if (_iconPriceType != null)
			{
				_iconPriceType.gameObject.SetActive(false);
			}
			if (_label_ShopUI_Limit_day != null)
			{
				_label_ShopUI_Limit_day.gameObject.SetActive(true);
				if (_expireRoutine != null)
				{
					StopCoroutine(_expireRoutine);
				}
				_expireRoutine = ExpireTime(cool_time);
				StartCoroutine(_expireRoutine);
			}
		}
	}

	/// <summary>
	/// Makes the next ExpireTime call treat its cool time as new and restart from the full value.
	/// </summary>
	public void Reset()
	{
		_expireTime = -1L;
	}

	/// <summary>
	/// A new cool time starts from its full length. The same value passed again resumes from the
	/// time elapsed since the first call. For example, 100 repeated 30.4 seconds later gives 70,
	/// because the elapsed time is floored.
	/// </summary>
	private IEnumerator ExpireTime(int coolTime)
	{
		if (coolTime > 0)
		{
			if (coolTime != _expireTime)
			{
				_expireTime = coolTime;
				_updateTime = DateTime.UtcNow;
				expireSeconds = (int)_expireTime;
			}
			else
			{
				TimeSpan diff = DateTime.UtcNow - _updateTime;
				expireSeconds = _expireTime - (long)Math.Floor(diff.TotalSeconds);
			}
			while (0 < expireSeconds)
			{
				_label_ShopUI_Limit_day.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_ShopUI_Limit_day"), GameUtil.GetTimeString((int)expireSeconds));
				// Replaces the stored entry each second so ShopUI always holds the latest
				// remaining seconds for this product ID.
				if (ShopUI.Instance._productRealCoolTime.ContainsKey(_slotData.ID))
				{
					ShopUI.Instance._productRealCoolTime.Remove(_slotData.ID);
				}
				ShopUI.Instance._productRealCoolTime.Add(_slotData.ID, (int)expireSeconds);
				yield return new WaitForSeconds(1f);
				expireSeconds--;
			}
			// Restores the price label and icon that SetupCooltimeData hid.
			_label_ShopUI_Limit_day.gameObject.SetActive(false);
			_label_ShopUI_Price_Before.gameObject.SetActive(true);
			_iconPriceType.gameObject.SetActive(true);
		}
	}

	public void OnClickToolTip()
	{
		if (ClientSocket.Instance._loginResult != null && ClientSocket.Instance._loginResult.isIosScreening)
		{
			MessageBoxUI.Instance.PushMessageBox(_slotData.ToolTip);
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(_slotData.ToolTip);
		}
	}
}
