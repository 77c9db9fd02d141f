/*
 * Reads TipStrings/TipString XML elements into rows held by the inherited DataList, each carrying
 * one Text attribute that stays empty rather than null when absent.
 */
using UnityEngine;
using System.Xml;

using System.Xml.Serialization;


[XmlRoot("TipStringTable")]
public class TipStringTable : Table<TipStringTableData>
{
    [XmlArray("TipStrings")]
    [XmlArrayItem("TipString")]
    public TipStringTableData[] TipStringList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class TipStringTableData : BaseProperty
{
    #region xml Parsing variable
    [XmlAttribute("Text")]
    public string Text = string.Empty;
    #endregion
}
