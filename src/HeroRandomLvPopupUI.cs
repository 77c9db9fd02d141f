/*
 * Runs the gem-paid random level-up for one hero, in two views inside a single popup. Setup
 * records the uid and the price and shows the ask view. OnClickLevelUp checks the gems and sends
 * the request. OnAfterLevelUp switches to the result view, taking the values before the level-up
 * from the packet and the values after from HeroInven.
 */
using UnityEngine;

/// <summary>
/// Popup for levelling a hero up by a random number of levels for gems (GlobalTable
/// "HeroRandomLvPrice"): first the ask with the price, then the result with the level and stats
/// before and after.
/// </summary>
public class HeroRandomLvPopupUI : MonoBehaviour
{
	public GameObject _objAsk;
	public GameObject _objResult;
	public UILabel _lblName;
	public UILabel _lblPrice;
	public UILabel _lblLevelBefore;
	public UILabel _lblLevelAfter;
	public UILabel _lblAttackBefore;
	public UILabel _lblAttackAfter;
	public UILabel _lblDefenseBefore;
	public UILabel _lblDefenseAfter;
	public UILabel _lblHPBefore;
	public UILabel _lblHPAfter;

	/// <summary>
	/// The hero chosen in Setup. It is reused both for the request and for reading the stats after
	/// the level-up.
	/// </summary>
	private int _uid = 0;
	private int _price = 0;

	public void Setup(int uid, int level)
	{
		HeroInfo hero = HeroInven.Instance.GetHeroInfo(uid);
		if (hero == null)
			return;

		_uid = uid;
		GlobalTableData priceData = Table<GlobalTableData>.GetProperty("HeroRandomLvPrice");
		// The price is the Note of the global row. If the row is missing, the price is 0.
		_price = priceData != null ? priceData.Note : 0;

		gameObject.SetActive(true);
		_objAsk.SetActive(true);
		_objResult.SetActive(false);
		_lblName.text = hero.tableData.Name;
		// Shows the caller's level until the server result replaces it.
		_lblLevelBefore.text = level.ToString();
		_lblPrice.text = _price.ToString("N0");
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClickCancel()
	{
		ManagementPopupUI.Instance.HideAll();
	}

	public void OnClickLevelUp()
	{
		if (UserInfo.Instance.UserInfoData.gem < _price)
		{
			// The message box calls OnClickGemShop by name.
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgNeedMoney"), gameObject, "OnClickGemShop",
				InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgBtnNeedMoney"));
			return;
		}
		HeroInven.Instance.HeroRandomLevel(OnAfterLevelUp, _uid, _price);
	}

	public void OnClickGemShop()
	{
		ManagementPopupUI.Instance.ShopToHide();
		TopInfoUI.Instance.OnJewelButtonClick();
	}

	private void OnAfterLevelUp(object packet)
	{
		S2C_Hero_RandomLv result = (S2C_Hero_RandomLv)packet;
		HeroInfo hero = HeroInven.Instance.GetHeroInfo(_uid);
		if (result.result != 0 || hero == null || result.BeforeData == null)
		{
			// Only result codes below 999 show an error message. In every failure case the popups
			// close.
			if (result.result < 999)
				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("ClientError"), result.result));
			ManagementPopupUI.Instance.HideAll();
			return;
		}

		// HeroInven cleared the equipment bonus before taking the before values; both sides leave it out.
		_objAsk.SetActive(false);
		_objResult.SetActive(true);
		_lblLevelBefore.text = result.BeforeData.level.ToString();
		// The new values come from HeroInven's record for the uid as it is at reply time.
		_lblLevelAfter.text = hero.level.ToString();
		_lblAttackBefore.text = result.BeforeData.Attack.ToString("N0");
		_lblAttackAfter.text = hero.Attack.ToString("N0");
		_lblDefenseBefore.text = result.BeforeData.Defense.ToString("N0");
		_lblDefenseAfter.text = hero.Defense.ToString("N0");
		_lblHPBefore.text = result.BeforeData.HP.ToString("N0");
		_lblHPAfter.text = hero.HP.ToString("N0");

		if (HeroManageUI.Instance)
		{
			HeroManageUI.Instance.UpdateHeroList();
			HeroManageUI.Instance.RefreshHeroDisplay();
		}
	}
}
