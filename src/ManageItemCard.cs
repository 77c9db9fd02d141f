using UnityEngine;

/// <summary>
/// 장비 카드. Shows one piece of equipment (by uid from EquipInven) or an item or equipment by
/// table id: icon, grade stars, enchant, count and whether a hero wears it. A click opens its
/// info in the inventory, and goes to the list's handler in the enchant lists.
/// </summary>
public class ManageItemCard : MonoBehaviour
{
	public enum ItemCardType
	{
		kNone = 0,
		kEnchantList,
		kEnchantMaterial,
	}

	public delegate void AfterClickCard(int uid, ItemCardType cardType);

	public UISprite _imgIcon;
	public UISprite[] _sprGrade;
	public UILabel _lblEnchant;
	public UILabel _lblCount;
	public UILabel _lblRare;
	public UISprite _sprEquip;
	public UISprite _sprSelect;
	public UIDragCamera _dragCamera;

	public ItemCardType _itemCardType = ItemCardType.kNone;

	private static AfterClickCard _afterClickCard = null;
	public static AfterClickCard AfterClickCardDel
	{
		get { return _afterClickCard; }
		set { _afterClickCard = value; }
	}

	private BoxCollider _collider = null;
	public BoxCollider GetCollider
	{
		get
		{
			if (_collider == null)
				_collider = gameObject.GetComponent<BoxCollider>();
			return _collider;
		}
	}

	private int _uid = 0;
	public int Uid { get { return _uid; } }

	private int _tid = 0;
	public int Tid { get { return _tid; } }

	private int _enchant = 0;
	public int Enchant { get { return _enchant; } }

	public void ClearUID()
	{
		_uid = 0;
		_tid = 0;
		_enchant = 0;
	}

	public void Show()
	{
		if (!gameObject.activeSelf)
			gameObject.SetActive(true);
	}

	public void Hide()
	{
		if (gameObject.activeSelf)
			gameObject.SetActive(false);
	}

	public void SetScrollCamera(UIDraggableCamera cam)
	{
		if (_dragCamera != null && cam != null)
			_dragCamera.draggableCamera = cam;
	}

	public void SelectCard(bool isSelect)
	{
		if (_sprSelect != null)
			_sprSelect.gameObject.SetActive(isSelect);
	}

	/// <summary>
	/// Shows the equipment uid of EquipInven; an unknown uid hides the card.
	/// </summary>
	public void UpdateCard(int uid)
	{
		EquipInfo info = (uid > 0 && EquipInven.Instance != null) ? EquipInven.Instance.GetEquipInfo(uid) : null;
		if (info == null || info.tableData == null)
		{
			ClearUID();
			Hide();
			return;
		}

		_uid = info.uid;
		_tid = info.tableData.ID;
		_enchant = info.enchant;

		SetEquipTable(info.tableData);
		if (_lblEnchant != null) _lblEnchant.text = info.enchant > 0 ? string.Format("+{0}", info.enchant) : string.Empty;
		if (_lblCount != null) _lblCount.text = info.count > 1 ? info.count.ToString() : string.Empty;
		if (_sprEquip != null) _sprEquip.gameObject.SetActive(info.equip_hero_uid > 0);
		SelectCard(false);
	}

	/// <summary>
	/// Shows an equipment or item row by table id, with no owned piece behind it.
	/// </summary>
	public void UpdateCardFromTid(int tid)
	{
		ClearUID();
		_tid = tid;

		EquipItemTableData equipData = Table<EquipItemTableData>.GetProperty(tid);
		if (equipData != null)
		{
			SetEquipTable(equipData);
		}
		else
		{
			ItemTableData itemData = Table<ItemTableData>.GetProperty(tid);
			if (itemData != null)
			{
				if (_imgIcon != null) _imgIcon.spriteName = itemData.IconID;
				SetGrade(itemData.Grade);
				if (_lblRare != null) _lblRare.text = string.Empty;
			}
		}

		if (_lblEnchant != null) _lblEnchant.text = string.Empty;
		if (_lblCount != null) _lblCount.text = string.Empty;
		if (_sprEquip != null) _sprEquip.gameObject.SetActive(false);
		SelectCard(false);
	}

	private void SetEquipTable(EquipItemTableData data)
	{
		if (_imgIcon != null) _imgIcon.spriteName = data.Icon_Name;
		if (_lblRare != null) _lblRare.text = EquipEnum.GetRarityStringGrade(data.Rare);
		SetGrade(data.Star);
	}

	private void SetGrade(int grade)
	{
		if (_sprGrade == null) return;
		for (int i = 0; i < _sprGrade.Length; i++)
			_sprGrade[i].gameObject.SetActive(grade > i);
	}

	public void OnClickCard()
	{
		if (_uid <= 0)
			return;

		if (_itemCardType == ItemCardType.kNone)
		{
			if (ManagementPopupUI.Instance == null)
				return;

			EquipInfo info = EquipInven.Instance.GetEquipInfo(_uid);
			if (info != null && info.tableData.SlotNumber == (int)EquipEnum.Place.kAttribute)
				ManagementPopupUI.Instance.ShowItemInfo(_uid);
			else
				ManagementPopupUI.Instance.ShowEquipInfo(_uid);
		}
		else if (_afterClickCard != null)
		{
			_afterClickCard(_uid, _itemCardType);
		}
	}
}
