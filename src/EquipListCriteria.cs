/*
 * Extends ItemManageCriteria with two plain settable values: a card type for the list, kNone by
 * default, and an array of uids to remove, null by default.
 */
using UnityEngine;

public class EquipListCriteria : ItemManageCriteria
{
	private	ManageItemCard.ItemCardType	_equipListType	= ManageItemCard.ItemCardType.kNone;
	private	int[]						_removeUID		= null;

	public EquipListCriteria() : base()
	{

	}

	public ManageItemCard.ItemCardType EquipListCardType
	{
		set
		{
			_equipListType = value;
		}
		get
		{
			return _equipListType;
		}
	}

	public int[] RemoveUID
	{
		set
		{
			_removeUID = value;
		}
		get
		{
			return _removeUID;
		}
	}
}
