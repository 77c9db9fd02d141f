using System.Xml.Serialization;

/// <summary>
/// The XML root element name must match the data file exactly, so the spelling "PrologueTabel" is
/// kept as it stands.
/// </summary>
[XmlRoot("PrologueTabel")]
public class PrologueTable : Table<PrologueTableData>
{
    [XmlArray("Prologues")]
    [XmlArrayItem("Prologue")]
    public PrologueTableData[] PvPJointRewardData
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class PrologueTableData : BaseProperty
{

#region xml Parsing variable

    [XmlAttribute("Group")]
    public int Group; // 묶음 타입.

    [XmlAttribute("ActionType")]
    public PrologueActionTypeEnum ActionType; // 액션 타입 (NPC대사, 플레이어 대사, 사운드 출력..기타등)

    [XmlAttribute("Position")]
    public int Position; // 위치

    [XmlAttribute("Textalign")]
    public PrologueTextAlignTypeEnum Textalign;

    /// <summary>
    /// XML bool attributes accept only "true", "false", "1" or "0"; any other value makes
    /// deserialization fail.
    /// </summary>
    [XmlAttribute("OutPutType")]
    public bool OutPutType; // 출력 방식 타입 0 한줄씩 출력, 1 타타타타타타 출력인 샘

    [XmlAttribute("DurationTime")]
    public int DurationTime; // 출력 지속시간

    [XmlAttribute("NextPlayTime")]
    public int NextPlayTime; // 다음 순서 플레이 시간

    [XmlAttribute("Text")]
    public string Text = string.Empty;  // 출력할 대사

#endregion
}
