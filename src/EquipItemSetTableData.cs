/*
 * Maps the equipment set table's XML onto the base table's DataList. Each row holds up to three
 * wear thresholds, each with its option type and value. EquipInven's GetHeroSetItems lists a
 * hero's worn pieces per Set_ID, which gives the per-set counts that the WearNo fields refer to.
 */
using System.Xml.Serialization;

[XmlRoot("EquipItemSetTable")]
public class EquipItemSetTable : Table<EquipItemSetTableData>
{
    [XmlArray("EquipItemSets")]
    [XmlArrayItem("EquipItemSet")]
    public EquipItemSetTableData[] EquipItemSetList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// Set bonuses: with WearNo or more pieces of the set worn, option Type gains State.
/// </summary>
public class EquipItemSetTableData : BaseProperty
{
    [XmlAttribute("Set_Opt1_WearNo")]
    public int Set_Opt1_WearNo;
    [XmlAttribute("Set_Opt1_Type")]
    public OptionTypeEnum Set_Opt1_Type;
    [XmlAttribute("Set_Opt1_State")]
    public int Set_Opt1_State;
    [XmlAttribute("Set_Opt2_WearNo")]
    public int Set_Opt2_WearNo;
    [XmlAttribute("Set_Opt2_Type")]
    public OptionTypeEnum Set_Opt2_Type;
    [XmlAttribute("Set_Opt2_State")]
    public int Set_Opt2_State;
    [XmlAttribute("Set_Opt3_WearNo")]
    public int Set_Opt3_WearNo;
    [XmlAttribute("Set_Opt3_Type")]
    public OptionTypeEnum Set_Opt3_Type;
    [XmlAttribute("Set_Opt3_State")]
    public int Set_Opt3_State;
}
