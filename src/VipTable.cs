using System.Xml.Serialization;

[XmlRootAttribute("VipTable")]
public class VipTable : Table<VipTableData>
{
	[XmlArrayAttribute("VipTableDatas")]
	[XmlArrayItemAttribute("VipTableData")]
	public VipTableData[] VipTableDataList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

/// <summary>
/// One VIP grade: the VIP points it needs and what it grants (extra seconds a called friend stays,
/// in 1/100 s; shorter hero change cool time, in 1/100 s; free auto skill when 1).
/// </summary>
public class VipTableData
	: BaseProperty
{
	[XmlAttributeAttribute("NeedPoint")]
	public int NeedPoint;
	[XmlAttributeAttribute("AddFriendCallTime")]
	public int AddFriendCallTime;
	[XmlAttributeAttribute("HeroChangeTime")]
	public int HeroChangeTime;
	[XmlAttributeAttribute("AutoSkillFree")]
	public int AutoSkillFree;
}
