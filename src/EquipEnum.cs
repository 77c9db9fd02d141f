/// <summary>
/// Equipment slots and rarities (the equip tables' SlotNumber and Rare), and their display texts.
/// </summary>
public class EquipEnum
{
    /// <summary>Where an equipment goes on a hero; the six equipment slots come first.</summary>
    public enum Place
    {
        kNone,
        kWeapon,
        kArmor,
        kHelmet,
        kShoes,
        kNecklace,
        kRing,
        kAttribute
    }

    public enum Rarity
    {
        kNormal,
        kMagic,
        kRare,
        kUnique,
        kLegend
    }

    /// <summary>NGUI colour of each grade from 1 up; a name is drawn with it.</summary>
    static readonly string[] GradeColors = { "ffffff", "ffffff", "7ef07e", "5ab4ff", "c882ff", "ffb432", "ff5a5a", "ff5a5a" };

    /// <summary>A format string that draws {0} (a name) in the colour of the grade.</summary>
    public static string GetAttributeGradeTxtCode(int grade)
    {
        if (grade < 0 || grade >= GradeColors.Length)
            grade = 0;
        return "[" + GradeColors[grade] + "]{0}[-]";
    }

    /// <summary>The rarity's name from the message table.</summary>
    public static string GetRarityStringGrade(Rarity rare)
    {
        return InGameMessageTable.GetPropertyFromLanguage("EquipRarity_" + rare.ToString().Substring(1));
    }
}
