/*
 * Binds PushMessages/PushMessage XML elements to rows in the inherited DataList, each holding a
 * Title and a Text string taken straight from its attributes.
 */
using System.Xml.Serialization;

[XmlRoot("PushMessageTable")]
public class PushMessageTable : Table<PushMessageTableData>
{
	[XmlArray("PushMessages")]
	[XmlArrayItem("PushMessage")]
	public PushMessageTableData[] PushMessageList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class PushMessageTableData : BaseProperty
{
#region xml Parsing variable
	[XmlAttribute("Title")]
	public string Title;


	[XmlAttribute("Text")]
	public string Text;
#endregion
}
