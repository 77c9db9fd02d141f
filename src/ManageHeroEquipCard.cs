using UnityEngine;

/// <summary>
/// One equipment slot on the hero management screen: the piece the selected hero wears there, its
/// set id, and whether it counts for a set. A click opens the piece's info.
/// </summary>
public class ManageHeroEquipCard : MonoBehaviour
{
	public UISprite _imgIcon;
	public UISprite[] _sprGrade;
	public UILabel _lblEnchant;
	public UISprite _sprSetItem;

	private int _uid = 0;
	private int _setId = 0;
	private bool _isSetItem = false;

	public int SetId
	{
		get { return _setId; }
	}

	public bool IsSetItem
	{
		get { return _isSetItem; }
		set
		{
			_isSetItem = value;
			if (_sprSetItem != null)
				_sprSetItem.gameObject.SetActive(value);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void UpdateCard(int uid)
	{
		EquipInfo info = EquipInven.Instance.GetEquipInfo(uid);
		IsSetItem = false;
		if (info == null || info.tableData == null)
		{
			_uid = 0;
			_setId = 0;
			return;
		}

		_uid = uid;
		_setId = info.tableData.Set_ID;
		if (_imgIcon != null) _imgIcon.spriteName = info.tableData.Icon_Name;
		if (_lblEnchant != null) _lblEnchant.text = info.enchant > 0 ? string.Format("+{0}", info.enchant) : string.Empty;
		if (_sprGrade != null)
		{
			for (int i = 0; i < _sprGrade.Length; i++)
				_sprGrade[i].gameObject.SetActive(info.tableData.Star > i);
		}
	}

	public void OnClickCard()
	{
		if (_uid > 0 && ManagementPopupUI.Instance != null)
			ManagementPopupUI.Instance.ShowEquipInfo(_uid);
	}
}
