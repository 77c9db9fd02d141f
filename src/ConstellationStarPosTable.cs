/*
 * Loads rows of 2D star positions from XML. Each row's Pos_1 to Pos_10 attributes are split on
 * commas and parsed into the x and y of one Vector3 slot in Posistion. ConstellationStarPosTable
 * hands the rows to the DataList of its Table base, so XmlSerializer reads and assigns them as one
 * array. Position data flows only from attribute text into Posistion. The attribute getters return
 * an empty string, so parsed values are read from Posistion and not from the Pos_ properties.
 */
using System.Globalization;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("ConstellationStarPosTable")]
public class ConstellationStarPosTable : Table<ConstellationStarPosTableData>
{
    /// <summary>
    /// XmlSerializer builds the whole array and then calls the setter once, which stores it in
    /// DataList; the getter returns that same DataList.
    /// </summary>
    [XmlArray("ConstellationStarPoss"), XmlArrayItem("Position")]
    public ConstellationStarPosTableData[] Constellation_TableData
    {
        get
        {
            return DataList;
        }
        set
        {
            DataList = value;
        }
    }
}

public class ConstellationStarPosTableData : BaseProperty
{
    /// <summary>
    /// Has twelve slots, but the Pos_ setters fill only indices 0 to 9. z is never assigned and
    /// stays 0, and so do slots 10 and 11 unless other code writes them.
    /// </summary>
    public Vector3[] Posistion = new Vector3[12];

    [XmlAttribute("Pos_1")]
    public string Pos_1
    {
        // The getter always returns an empty string, so writing a row back out produces empty Pos
        // attributes.
        get
        {
            return string.Empty;
        }

        set
        {
            // Example: "12.5,-3" splits into "12.5" and "-3", giving x = 12.5 and y = -3. Text
            // with no comma yields a single piece, so reading index 1 throws
            // IndexOutOfRangeException. Any pieces after the second are ignored.
            string[] items_val = value.ToString().Split(',');
            // Invariant culture makes '.' the decimal point whatever the device locale. If a piece
            // fails to parse, TryParse stores 0 into the component and the failure is not
            // reported.
            float.TryParse(items_val[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[0].x);
            float.TryParse(items_val[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[0].y);
        }
    }

    [XmlAttribute("Pos_2")]
    public string Pos_2
    {
        get
        {
            return string.Empty;
        }

        set
        {
            // Same parsing as Pos_1, writing slot index 1; each Pos_N setter writes slot N - 1.
            string[] items_val = value.ToString().Split(',');
            float.TryParse(items_val[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[1].x);
            float.TryParse(items_val[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[1].y);
        }
    }

    [XmlAttribute("Pos_3")]
    public string Pos_3
    {
        get
        {
            return string.Empty;
        }

        set
        {
            string[] items_val = value.ToString().Split(',');
            float.TryParse(items_val[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[2].x);
            float.TryParse(items_val[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[2].y);
        }
    }

    [XmlAttribute("Pos_4")]
    public string Pos_4
    {
        get
        {
            return string.Empty;
        }

        set
        {
            string[] items_val = value.ToString().Split(',');
            float.TryParse(items_val[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[3].x);
            float.TryParse(items_val[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[3].y);
        }
    }

    [XmlAttribute("Pos_5")]
    public string Pos_5
    {
        get
        {
            return string.Empty;
        }

        set
        {
            // Slot index 4. The pattern continues until Pos_10 fills index 9.
            string[] items_val = value.ToString().Split(',');
            float.TryParse(items_val[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[4].x);
            float.TryParse(items_val[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[4].y);
        }
    }

    [XmlAttribute("Pos_6")]
    public string Pos_6
    {
        get
        {
            return string.Empty;
        }

        set
        {
            string[] items_val = value.ToString().Split(',');
            float.TryParse(items_val[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[5].x);
            float.TryParse(items_val[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[5].y);
        }
    }

    [XmlAttribute("Pos_7")]
    public string Pos_7
    {
        get
        {
            return string.Empty;
        }

        set
        {
            string[] items_val = value.ToString().Split(',');
            float.TryParse(items_val[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[6].x);
            float.TryParse(items_val[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[6].y);
        }
    }

    [XmlAttribute("Pos_8")]
    public string Pos_8
    {
        get
        {
            return string.Empty;
        }

        set
        {
            string[] items_val = value.ToString().Split(',');
            float.TryParse(items_val[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[7].x);
            float.TryParse(items_val[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[7].y);
        }
    }

    [XmlAttribute("Pos_9")]
    public string Pos_9
    {
        get
        {
            return string.Empty;
        }

        set
        {
            string[] items_val = value.ToString().Split(',');
            float.TryParse(items_val[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[8].x);
            float.TryParse(items_val[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[8].y);
        }
    }

    [XmlAttribute("Pos_10")]
    public string Pos_10
    {
        get
        {
            return string.Empty;
        }

        set
        {
            string[] items_val = value.ToString().Split(',');
            float.TryParse(items_val[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[9].x);
            float.TryParse(items_val[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Posistion[9].y);
        }
    }
}
