using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("GlobalTable")]
public class GlobalTable : Table<GlobalTableData>
{
    [XmlArray("Globals")]
    [XmlArrayItem("Global")]
    public GlobalTableData[] GlobalList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    /// <summary>
    /// Loads every effect of the effect table ahead of a battle.
    /// </summary>
    public static void PreloadEffect()
    {
        EffectInfo[] effects = Table<EffectInfo>.DataList;
        for (int i = 0; i < effects.Length; i++)
        {
            if (!string.IsNullOrEmpty(effects[i].PrefabPath))
                ResourceManager.Instance.RetrieveObject<GameObject>(effects[i].PrefabPath);
        }
    }
}

/// <summary>
/// A global value, looked up by its Name: a number (Note) or a text (StringNote).
/// </summary>
public class GlobalTableData : BaseProperty
{
    [XmlAttribute("Note")]
    public int Note;
    [XmlAttribute("StringNote")]
    public string StringNote = string.Empty;
}
