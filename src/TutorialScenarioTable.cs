/*
 * Deserializes tutorial scenario rows from XML into the inherited DataList. Each row describes one
 * tutorial step through plain attribute values and names the step that follows in NextTutorialID,
 * and no traversal or lookup happens here.
 */
using System.Xml.Serialization;

[XmlRoot("TutorialScenarioTable")]
public class TutorialScenarioTable : Table<TutorialScenarioTableData>
{
    [XmlArray("TutorialScenarios")]
    [XmlArrayItem("TutorialScenario")]
    public TutorialScenarioTableData[] TutorialScenarioList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class TutorialScenarioTableData : BaseProperty
{
    #region xml Parsing variable

    [XmlAttribute("ScenarioGroup")]
    public int ScenarioGroup;

    [XmlAttribute("ConditionScene")]
    public int ConditionScene;

    [XmlAttribute("ShapeType")]
    public ScenarioShapeType ShapeType;

    [XmlAttribute("DialogueID")]
    public int DialogueID;

    /// <summary>
    /// The string attributes in this class have no default, so any the element omits stay null.
    /// </summary>
    [XmlAttribute("TargetUIName")]
    public string TargetUIName;

    [XmlAttribute("CreateHeroID")]
    public int CreateHeroID;

    [XmlAttribute("HP")]
    public int HP;

    [XmlAttribute("RegisterEventID")]
    public int RegisterEventID;

    [XmlAttribute("SpawnPositionID")]
    public string SpawnPositionID;

    [XmlAttribute("LoadSceneID")]
    public string LoadSceneID;

    [XmlAttribute("ClipName")]
    public string ClipName;

    [XmlAttribute("ScenePlayName")]
    public string ScenePlayName;

    [XmlAttribute("TitleMessage")]
    public string TitleMessage;

    [XmlAttribute("AutoPlayType")]
    public bool AutoPlayType;

    [XmlAttribute("TargetMark")]
    public string TargetMark;

    [XmlAttribute("BlindPanel")]
    public bool BlindPanel;

    [XmlAttribute("GamePause")]
    public bool GamePause;

    /// <summary>
    /// Parsed from a single whitespace-separated attribute into several UI entries.
    /// </summary>
    [XmlAttribute("DisableUI")]
    public string[] DisableUI;

    [XmlAttribute("RequestMessageID")]
    public int RequestMessageID;

    [XmlAttribute("NextTutorialID")]
    public int NextTutorialID;
	#endregion
}
