/*
 * Describes item-making rows loaded from XML. Each row names up to three materials with counts, a
 * result, tab and town placement, and make rates stored per grade pair. Tab_Type and Town_Type are
 * kept as strings and converted to ItemCreateUI enums on read. Get_Make_Grade_Rate maps a grade
 * onto one of the six MakeRate fields.
 */
using System.Xml.Serialization;

[XmlRoot("MakeItemTable")]
public class MakeItemTable : Table<MakeItemTableData>
{
    [XmlArray("MakeItemDatas"), XmlArrayItem("MakeItemData")]
    public MakeItemTableData[] MakeItam_TableData
    {
        get
        {
            return DataList;
        }
        set
        {
            DataList = value;
        }
    }
}

public class MakeItemTableData : BaseProperty
{
    [XmlAttribute("Icon")]
    public string Icon;
    [XmlAttribute("Tab_Type")]
    public string Tab_Type;
    [XmlAttribute("Tab_PosX")]
    public int Tab_PosX;
    [XmlAttribute("Tab_PosY")]
    public int Tab_PosY;
    [XmlAttribute("Town_Type")]
    public string Town_Type;
    [XmlAttribute("Town_Grade")]
    public int Town_Grade;
    [XmlAttribute("MakeItem_ID")]
    public int MakeItem_ID;
    [XmlAttribute("Star_Min")]
    public int Star_Min;
    [XmlAttribute("Star_Max")]
    public int Star_Max;
    [XmlAttribute("Material_ID1")]
    public int Material_ID1;
    [XmlAttribute("Material_Count1")]
    public int Material_Count1;
    [XmlAttribute("Material_ID2")]
    public int Material_ID2;
    [XmlAttribute("Material_Count2")]
    public int Material_Count2;
    [XmlAttribute("Material_ID3")]
    public int Material_ID3;
    [XmlAttribute("Material_Count3")]
    public int Material_Count3;
    [XmlAttribute("Result_PluckID")]
    public int Result_PluckID;
    [XmlAttribute("Result_PluckCount")]
    public int Result_PluckCount;
    [XmlAttribute("MakeRate_1")]
    public int MakeRate_1;
    [XmlAttribute("MakeRate_3")]
    public int MakeRate_3;
    [XmlAttribute("MakeRate_5")]
    public int MakeRate_5;
    [XmlAttribute("MakeRate_7")]
    public int MakeRate_7;
    [XmlAttribute("MakeRate_9")]
    public int MakeRate_9;
    [XmlAttribute("MakeRate_11")]
    public int MakeRate_11;

    [XmlIgnore]
    public ItemCreateUI.ItemType _tab_Type
    {
        // Parses the stored text as an integer on every read and casts it to the enum. Non-numeric
        // or null text throws, and numbers outside the enum's defined values still cast without
        // error.
        get
        {
            return (ItemCreateUI.ItemType)int.Parse(Tab_Type);
        }
    }
    [XmlIgnore]
    public ItemCreateUI.TownType _town_Type
    {
        get
        {
            return (ItemCreateUI.TownType)int.Parse(Town_Type);
        }
    }

    public int Get_Make_Grade_Rate(int grade)
    {
        // Grades are paired onto the odd-numbered rate fields: grade 4 returns MakeRate_3 and
        // grade 9 returns MakeRate_9. Grade 0 returns 0. Grade 11 or higher, and any negative
        // grade, falls through to MakeRate_11.
        switch (grade)
        {
            case 0:
                return 0;
            case 1:
            case 2:
                return MakeRate_1;
            case 3:
            case 4:
                return MakeRate_3;
            case 5:
            case 6:
                return MakeRate_5;
            case 7:
            case 8:
                return MakeRate_7;
            case 9:
            case 10:
                return MakeRate_9;
            default:
                return MakeRate_11;
        }
    }
}
