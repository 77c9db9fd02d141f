/*
 * Loads adventure scenario rows from XML and offers one lookup over them. AdvScenarioList forwards
 * to the inherited DataList, and the static GetStartID scans that array, so the table has to be
 * loaded before GetStartID is called.
 */
using System.Xml.Serialization;

[XmlRoot("AdvScenarioTable")]
public class AdvScenarioTable : Table<AdvScenarioTableData>
{
    [XmlArray("AdvScenarios")]
    [XmlArrayItem("AdvScenario")]
    public AdvScenarioTableData[] AdvScenarioList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    /// <summary>
    /// Scans the rows in order and returns the ID of the first row whose AdventureID and
    /// ConditionType both match. If two rows share adventure 3 and the same condition type, the
    /// earlier row's ID wins. When nothing matches it returns 0, so 0 also means not found.
    /// </summary>
    public static int GetStartID(AdvScenarioConditionType contidionType, int advID)
    {
        for (int i = 0; i < DataList.Length; ++i)
        {
            if (DataList[i].AdventureID == advID && DataList[i].ConditionType == contidionType)
            {
                return DataList[i].ID;
            }
        }

        return 0;
    }
}

public class AdvScenarioTableData : BaseProperty
{
#region xml Parsing variable

    [XmlAttribute("ScenarioGroup")]
    public int ScenarioGroup;

    [XmlAttribute("ConditionType")]
    public AdvScenarioConditionType ConditionType;

    [XmlAttribute("AdventureID")]
    public int AdventureID;

    [XmlAttribute("ShapeType")]
    public ScenarioShapeType ShapeType;

    /// <summary>
    /// Defaults to empty so that a row without this attribute keeps a string rather than null.
    /// </summary>
    [XmlAttribute("ScenePlayName")]
    public string ScenePlayName = string.Empty;

    [XmlAttribute("DialogueID")]
    public int DialogueID;

    [XmlAttribute("BlindPanel")]
    public bool BlindPanel;

    [XmlAttribute("GamePause")]
    public bool GamePause;

    /// <summary>
    /// XmlSerializer reads an array-typed attribute as a whitespace-separated list, so one
    /// attribute can name several UI entries.
    /// </summary>
    [XmlAttribute("DisableUI")]
    public string[] DisableUI;

    [XmlAttribute("RequestMessageID")]
    public int RequestMessageID;

    [XmlAttribute("TitleMessage")]
    public string TitleMessage = string.Empty;

    [XmlAttribute("TitleSubMessage")]
    public string TitleSubMessage = string.Empty;

    [XmlAttribute("NextScenarioID")]
    public int NextScenarioID;
#endregion
}
