/*
 * Deserializes dialogue rows whose five text lines arrive as separate attributes, Text_1 to
 * Text_5, but are stored together in one array. DialogueList hands the parsed rows to the
 * inherited DataList.
 */
using System.Xml.Serialization;

[XmlRoot("DialogueTable")]
public class DialogueTable : Table<DialogueTableData>
{
    [XmlArray("Dialogues")]
    [XmlArrayItem("Dialogue")]
    public DialogueTableData[] DialogueList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class DialogueTableData : BaseProperty
{
    #region xml parsing variable

    [XmlAttribute("LeftImage")]
    public string LeftImage;
    
    [XmlAttribute("RightImage")]
    public string RightImage;
    
    [XmlAttribute("LeftWidth")]
    public int LeftWidth;
    
    [XmlAttribute("LeftHeight")]
    public int LeftHeight;
    
    [XmlAttribute("RightWidth")]
    public int RightWidth;
    
    [XmlAttribute("RightHeight")]
    public int RightHeight;
    
    [XmlAttribute("LeftCondition")]
    public DialogueImageConditionType LeftCondition;
    
    [XmlAttribute("RightCondition")]
    public DialogueImageConditionType RightCondition;
    
    [XmlAttribute("Step")]
    public int Step;
    
    /// <summary>
    /// Text_1 through Text_5 read and write Text[0] through Text[4]. The field initializer creates
    /// the array before the serializer calls these setters, so an attribute such as Text_3 simply
    /// fills slot 2.
    /// </summary>
    [XmlAttribute("Text_1")]
    public string Text_1 { get { return Text[0]; } set { Text[0] = value; } }
    [XmlAttribute("Text_2")]
    public string Text_2 { get { return Text[1]; } set { Text[1] = value; } }
    [XmlAttribute("Text_3")]
    public string Text_3 { get { return Text[2]; } set { Text[2] = value; } }
    [XmlAttribute("Text_4")]
    public string Text_4 { get { return Text[3]; } set { Text[3] = value; } }
    [XmlAttribute("Text_5")]
    public string Text_5 { get { return Text[4]; } set { Text[4] = value; } }
    /// <summary>
    /// Holds exactly five slots to match the five proxy properties, and a missing TextN attribute
    /// leaves its slot null.
    /// </summary>
    public string[] Text = new string[5];
    #endregion
}
