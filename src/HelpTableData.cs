using System.Xml.Serialization;

[XmlRoot("HelpTable")]
public class HelpTable : Table<HelpTableData>
{
    [XmlArray("Helps")]
    [XmlArrayItem("Help")]
    public HelpTableData[] HelpList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// A help topic; rows with Group 0 are main categories, the others belong to the main row Group.
/// </summary>
public class HelpTableData : BaseProperty
{
    [XmlAttribute("Group")]
    public int Group;
    [XmlAttribute("IconID")]
    public string IconID = string.Empty;
    [XmlAttribute("ImageName")]
    public string ImageName = string.Empty;
    [XmlAttribute("Description")]
    public string Description = string.Empty;
}
