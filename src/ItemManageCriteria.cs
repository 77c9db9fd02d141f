using System.Collections.Generic;

/// <summary>
/// What the equipment lists show: a filter by kind (weapon, armour, accessory, other) and an order
/// (grade, enchant or table id). GetEquipItemList applies it to EquipInven.
/// </summary>
public class ItemManageCriteria
{
	public ItemSortTypeEnum ItemSortType;
	public ItemOrderTypeEnum ItemOrderType;
	public bool IsItemDescend;

	/// <summary>
	/// Uids of the equipment that meets the criteria, in order.
	/// </summary>
	public List<int> GetEquipItemList()
	{
		List<EquipInfo> items = new List<EquipInfo>();
		if (EquipInven.Instance != null && EquipInven.Instance.InfoLists != null)
		{
			foreach (EquipInfo info in EquipInven.Instance.InfoLists.Values)
			{
				if (info != null && info.tableData != null && (ItemSortType == ItemSortTypeEnum.kAll || ItemSortType == SortTypeOf(info)))
					items.Add(info);
			}
		}

		items.Sort(Compare);
		return items.ConvertAll(info => info.uid);
	}

	/// <summary>
	/// Helm and shoes go with armour, necklace and ring with accessories; attribute stones and the
	/// rest are other.
	/// </summary>
	public static ItemSortTypeEnum SortTypeOf(EquipInfo info)
	{
		switch ((ItemTypeEnum)info.tableData.ItemType)
		{
			case ItemTypeEnum.kWeapon: return ItemSortTypeEnum.kWeapon;
			case ItemTypeEnum.kArmor:
			case ItemTypeEnum.kHelm:
			case ItemTypeEnum.kShoes: return ItemSortTypeEnum.kArmor;
			case ItemTypeEnum.kAccessory:
			case ItemTypeEnum.kNecklace:
			case ItemTypeEnum.kRing: return ItemSortTypeEnum.kAccessory;
		}
		return ItemSortTypeEnum.kETC;
	}

	private int Compare(EquipInfo a, EquipInfo b)
	{
		int result = 0;
		if (ItemOrderType == ItemOrderTypeEnum.kEnchant)
			result = a.enchant.CompareTo(b.enchant);
		else if (ItemOrderType == ItemOrderTypeEnum.kTid)
			result = a.tableData.ID.CompareTo(b.tableData.ID);

		if (result == 0)
			result = a.tableData.Star.CompareTo(b.tableData.Star);
		if (result == 0)
			result = a.tableData.Rare.CompareTo(b.tableData.Rare);
		if (result == 0)
			result = a.enchant.CompareTo(b.enchant);
		if (result == 0)
			result = b.uid.CompareTo(a.uid);
		return IsItemDescend ? -result : result;
	}
}
