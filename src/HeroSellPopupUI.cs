/*
 * Sells one hero. Setup refuses a locked or placed hero with a message and closes the popups;
 * otherwise it stores the hero's uid and table sell price, shows the popup and fills the card and
 * price label. OnClickSell sends that single uid with the stored price. OnAfterSell closes the
 * popups, then on result 0 clears the uid and refreshes the hero screen, or else shows the error
 * code.
 */
using UnityEngine;

/// <summary>
/// Popup that sells the selected hero for the sum of its table's sell price. A locked hero, or one
/// placed in a team, the plunder or team battle party, a building or a guild dispatch, is refused.
/// </summary>
public class HeroSellPopupUI : MonoBehaviour
{
	public GameObject _cardPosition;
	public GameObject _heroCardPrefab;
	public UILabel _lblPrice;

	private ManageHeroCard _card;
	private int _uid = 0;
	private int _price = 0;

	public void Setup(int uid)
	{
		HeroInfo hero = HeroInven.Instance.GetHeroInfo(uid);
		if (hero == null)
			return;

		if (hero.isLock || hero.IsTeamMember || hero.IsPvpTeamMember || hero.town_object_seq > 0 || hero.guild_dispatch_seq > 0 || HeroInven.Instance.IsPlunderPartyMember(uid))
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kMsgNotTeamMemberOrLock"));
			ManagementPopupUI.Instance.HideAll();
			return;
		}

		_uid = uid;
		_price = hero.tableData.SellPrice;
		gameObject.SetActive(true);

		// The card is built on the first Setup only and refilled by UpdateCard on later calls.
		if (_card == null && _heroCardPrefab != null && _cardPosition != null)
		{
			_card = NGUITools.AddChild(_cardPosition, _heroCardPrefab).GetComponent<ManageHeroCard>();
			_card._heroCardType = ManageHeroCard.HeroCardType.kNoneClick;
		}
		if (_card != null) _card.UpdateCard(uid);
		// "N0" groups digits with no decimals, so 12500 shows as 12,500 in the current culture.
		if (_lblPrice != null) _lblPrice.text = _price.ToString("N0");
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClickCancel()
	{
		ManagementPopupUI.Instance.HideAll();
	}

	public void OnClickSell()
	{
		// _uid stays 0 until a Setup passes its checks and is reset after a sale, so no request
		// goes out before that.
		if (_uid > 0)
			HeroInven.Instance.HeroSellSeries(OnAfterSell, new int[] { _uid }, _price);
	}

	private void OnAfterSell(object packet)
	{
		S2C_Hero_Sell_Series result = (S2C_Hero_Sell_Series)packet;
		ManagementPopupUI.Instance.HideAll();
		if (result.result == 0)
		{
			_uid = 0;
			if (HeroManageUI.Instance)
			{
				HeroManageUI.Instance.UpdateHeroList();
				HeroManageUI.Instance.UpdateHeroEquip();
				HeroManageUI.Instance.RefreshHeroDisplay();
			}
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("ClientError"), result.result));
		}
	}
}
