/*
 * Defines the XML table of pets, each with a grade, an icon sprite name and a data code on top of
 * BaseProperty.
 */
using System.Xml.Serialization;

[XmlRoot("PetTable")]
public class PetTable : Table<PetTableData>
{
    [XmlArray("Pets")]
    [XmlArrayItem("Pet")]
    public PetTableData[] PetList
    {
        // The array property only exposes the inherited DataList under the XML element names.
        get { return DataList; }
        set { DataList = value; }
    }
}

public class PetTableData : BaseProperty
{
    [XmlAttribute("Grade")]
    public int Grade;
    [XmlAttribute("IconID")]
    public string IconID = string.Empty;
    [XmlAttribute("DataCode")]
    public string DataCode = string.Empty;
}
