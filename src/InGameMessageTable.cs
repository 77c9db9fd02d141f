using System.Xml.Serialization;

/// <summary>
/// The game's texts by key (Name), from the text table of the chosen language. A key with no row
/// gives an empty string, which the callers test with string.IsNullOrEmpty.
/// </summary>
[XmlRoot("InGameMessageTable")]
public class InGameMessageTable : Table<InGameMessageTable.Message>
{
    public class Message : BaseProperty
    {
        [XmlAttribute("Text")]
        public string Text = string.Empty;
    }

    [XmlArray("Messages")]
    [XmlArrayItem("Message")]
    public Message[] MessageList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    public static string GetPropertyFromLanguage(string key)
    {
        Message row = GetProperty(key);
        return row != null ? row.Text : string.Empty;
    }
}
