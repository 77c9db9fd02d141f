using System.Xml.Serialization;

/// <summary>
/// Base of every table row: the ID that Table&lt;T&gt;.GetProperty looks rows up by, and the
/// row's Name (a display text, or the key of a global value).
/// </summary>
public class BaseProperty
{
    [XmlAttribute("ID")]
    public int ID;
    [XmlAttribute("Name")]
    public string Name = string.Empty;

    public int id { get { return ID; } }
    public string name { get { return Name; } }
}
