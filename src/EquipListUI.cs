/*
 * Builds a scrolling grid of item cards from the equipment uids that EquipListCriteria returns.
 * Card objects are reused across refreshes, and new ones are made only when the list outgrows
 * them. ShowEnchant sets the click handler and list type, then refreshes. SetRemoveUID names uids
 * to leave out, which takes effect on the next refresh.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The equipment list beside the equipment enchant screen: one card per piece that
/// EquipListCriteria lets through. The enchant screen's base piece and pieces a hero wears are left
/// out; a click goes to the enchant screen's handler.
/// </summary>
public class EquipListUI : MonoBehaviour
{
	const int MAX_ITEM_SLOT_X = 5;

	public GameObject _slotItemRoot;
	public GameObject _prefabItemCard;
	public GameObject _objItemSlotFirstPos;
	public UIDraggableCamera _scrollItemCamera;
	public UILabel _lblItemCount;
	public int _cardGapX = 110;
	public int _cardGapY = 110;

	private EquipListCriteria _criteria;
	private List<ManageItemCard> _slotItemList = new List<ManageItemCard>();
	private List<int> _itemList = new List<int>();
	private int _selectCardUID = 0;

	public int SelectCardUID
	{
		get { return _selectCardUID; }
		set { _selectCardUID = value; }
	}

	/// <summary>
	/// Created on first use: all items, ordered by grade, descending.
	/// </summary>
	private EquipListCriteria Criteria
	{
		get
		{
			if (_criteria == null)
			{
				_criteria = new EquipListCriteria();
				_criteria.ItemSortType = ItemSortTypeEnum.kAll;
				_criteria.ItemOrderType = ItemOrderTypeEnum.kGrade;
				_criteria.IsItemDescend = true;
			}
			return _criteria;
		}
	}

	public void ShowEnchant(ManageItemCard.AfterClickCard clickCardDel)
	{
		// The click handler is static on ManageItemCard, so it applies to every card at once.
		ManageItemCard.AfterClickCardDel = clickCardDel;
		Criteria.EquipListCardType = ManageItemCard.ItemCardType.kEnchantList;
		_selectCardUID = 0;
		gameObject.SetActive(true);
		RefreshItemList();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetRemoveUID(int[] removes)
	{
		Criteria.RemoveUID = removes;
	}

	public void RefreshItemList()
	{
		_itemList = Criteria.GetEquipItemList();
		// Pieces worn by any hero and uids listed in RemoveUID are dropped after the criteria's
		// list is built.
		_itemList.RemoveAll(uid =>
		{
			EquipInfo info = EquipInven.Instance.GetEquipInfo(uid);
			return info.equip_hero_uid > 0 || Criteria.RemoveUID != null && System.Array.IndexOf(Criteria.RemoveUID, uid) >= 0;
		});

		// Runs to the longer of the two lists: new cards are made when the pool runs short, and
		// spare cards are cleared and hidden. Example: with the default gaps, card 7 sits in
		// column 2, row 1, at 220 right of and 110 below the first position.
		for (int i = 0; i < _itemList.Count || i < _slotItemList.Count; i++)
		{
			if (i == _slotItemList.Count)
			{
				GameObject go = NGUITools.AddChild(_slotItemRoot, _prefabItemCard);
				go.name = string.Format("{0}ManageItemCard", i);
				Vector3 first = _objItemSlotFirstPos != null ? _objItemSlotFirstPos.transform.localPosition : Vector3.zero;
				go.transform.localPosition = new Vector3(first.x + _cardGapX * (i % MAX_ITEM_SLOT_X), first.y - _cardGapY * (i / MAX_ITEM_SLOT_X), first.z);
				ManageItemCard card = go.GetComponent<ManageItemCard>();
				card.SetScrollCamera(_scrollItemCamera);
				_slotItemList.Add(card);
			}

			ManageItemCard slot = _slotItemList[i];
			slot._itemCardType = Criteria.EquipListCardType;
			if (i < _itemList.Count)
			{
				slot.UpdateCard(_itemList[i]);
				slot.Show();
				slot.SelectCard(_itemList[i] == _selectCardUID);
			}
			else
			{
				slot.ClearUID();
				slot.Hide();
			}
		}

		if (_lblItemCount != null)
			_lblItemCount.text = _itemList.Count.ToString();
	}

	public void OnSelectCard(int uid, bool isSelect)
	{
		// A uid with no card in the pool changes nothing.
		ManageItemCard card = _slotItemList.Find(slot => slot.Uid == uid);
		if (card != null)
			card.SelectCard(isSelect);
	}
}
