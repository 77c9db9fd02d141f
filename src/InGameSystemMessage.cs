using System.Xml.Serialization;

/// <summary>
/// The login and connection texts by key (Name), read from the package before the other tables.
/// A key with no row gives an empty string, which the callers test with string.IsNullOrEmpty.
/// </summary>
[XmlRoot("InGameSystemMessage")]
public class InGameSystemMessage : Table<InGameSystemMessage.Message>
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
