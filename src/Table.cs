using System.Collections.Generic;

/// <summary>
/// Base of every table class. Each row type has one static store, m_table; TableList is that list
/// and DataList its rows as an array, so a table class's XmlArray property fills all three when
/// the XML is read.
/// </summary>
public class Table<T> where T : BaseProperty
{
    protected static List<T> m_table = new List<T>();

    public static List<T> TableList
    {
        get { return m_table; }
    }

    public static T[] DataList
    {
        get { return m_table.ToArray(); }
        set
        {
            m_table.Clear();
            m_table.AddRange(value);
        }
    }

    /// <summary>
    /// The row with this ID, or null when the table has none.
    /// </summary>
    public static T GetProperty(int id)
    {
        return m_table.Find(row => row.ID == id);
    }

    /// <summary>
    /// The row with this Name (global values are looked up by name), or null.
    /// </summary>
    public static T GetProperty(string name)
    {
        return m_table.Find(row => row.Name == name);
    }
}
