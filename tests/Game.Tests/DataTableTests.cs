/*
 * The tests load the shipped tables in the process without starting a game run, then query the
 * static table classes. Each test that needs data calls LoadAsLoginDoes itself, so no test depends
 * on another having run first. The last test checks how the language preference chooses the table
 * folders.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The shipped tables, read the way LoginMain reads them, and the look-up rules the screens rely on.
/// </summary>
public class DataTableTests
{
    static void LoadAsLoginDoes()
    {
        // The language is set first because the package path read just below depends on it, as the
        // path test shows.
        PlayerPrefs.SetInt("HKLanguage", (int)LanguageEnum.kEnglish);
        // Adds a ResourceManager only when none exists, so repeated loads reuse the first one.
        if (ResourceManager.Instance == null)
            new GameObject("ResourceManager").AddComponent<ResourceManager>();

        TextAsset system = ResourceManager.Instance.RetrieveObject<TextAsset>(LanguageManager.GetXmlInPackagePath() + "InGameSystemMessageTable");
        // The system message and prologue tables come from the language's package XML and are set
        // up before the main load.
        DataTable.InitializeTable(system.ToString(), "InGameSystemMessage");
        TextAsset prologue = ResourceManager.Instance.RetrieveObject<TextAsset>(LanguageManager.GetXmlInPackagePath() + "PrologueTable");
        DataTable.InitializeTable(prologue.ToString(), "PrologueTable");

        DataTable.LoadTableFromPC();
        // Polls up to 100 times at 10 ms, about one second, and the assert below fails the test if
        // loading is still not complete.
        for (int frame = 0; frame < 100 && !DataTable.Instance.IsLoadingCompleate(); frame++)
            System.Threading.Thread.Sleep(10);
        Assert.True(DataTable.Instance.IsLoadingCompleate());
    }

    [Fact]
    public void LoadsEveryTableAndFindsShippedRows()
    {
        LoadAsLoginDoes();

        Assert.Equal("Knight", Table<HeroTableData>.GetProperty(101).Name);
        Assert.Equal(2001, Table<HeroTableData>.GetProperty(101).SkillID[0]);
        Assert.Equal(ItemTypeEnum.kJewel, Table<ItemTableData>.GetProperty(2).ItemType);
        Assert.Equal("Goblin King", MonsterTable.GetProperty(5101).Name);
        Assert.Equal(101001, AdvStageTable.GetStageFirstID());
        Assert.Equal(101002, Table<AdvStageTableData>.GetProperty(101001).NextStage);
        Assert.Equal(20, Table<GlobalTableData>.GetProperty("MaxHeroLevel").Note);
        Assert.NotNull(EffectInfoTable.GetPropertyFromEffectID(EffectID.kHit));
        // Every skill row in the data list also appears in the table list, so no row is lost
        // between the two.
        Assert.Equal(Table<SkillInfoTableData>.DataList.Length, Table<SkillInfoTableData>.TableList.Count);
        Assert.Equal("OK", InGameSystemMessage.GetPropertyFromLanguage("Ok"));
        Assert.False(string.IsNullOrEmpty(InGameMessageTable.GetPropertyFromLanguage("Cancel")));
        Assert.Equal(1, Table<PrologueTableData>.GetProperty(1).ID);
    }

    [Fact]
    public void MissingRowsAndKeysAnswerEmpty()
    {
        LoadAsLoginDoes();

        // A missing id or key gives null or an empty string instead of throwing.
        Assert.Null(Table<HeroTableData>.GetProperty(999999));
        Assert.Null(Table<GlobalTableData>.GetProperty("NoSuchValue"));
        // Level 0 has no row, so lookups start from level 1.
        Assert.Null(LevelTable.GetPropertyFromLevel(0));
        Assert.True(string.IsNullOrEmpty(InGameMessageTable.GetPropertyFromLanguage("NoSuchMessageKey")));
        Assert.True(string.IsNullOrEmpty(InGameSystemMessage.GetPropertyFromLanguage("NoSuchMessageKey")));
    }

    [Fact]
    public void TablePathsFollowTheLanguageFirstDetected()
    {
        // With the preference removed, both paths come out as English, and the detected language
        // is written back to the preference.
        PlayerPrefs.DeleteKey("HKLanguage");
        Assert.Equal("Resources/XMLInPackage/English/", LanguageManager.GetXmlInPackagePath());
        Assert.Equal("Resources/DataTable/Game/English/", LanguageManager.GetTextTablePath());
        Assert.Equal((int)LanguageEnum.kEnglish, PlayerPrefs.GetInt("HKLanguage", 0));
    }
}
