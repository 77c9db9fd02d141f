using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads the game's XML tables into their Table&lt;T&gt; classes. Each file is named after its table
/// class: the texts come from the language's text table folder, the other tables from the
/// language's package folder. InGameSystemMessage and PrologueTable are read by LoginMain before
/// the rest.
/// </summary>
public class DataTable
{
    public static DataTable Instance = new DataTable();

    static readonly string[] TextTables = { "InGameMessageTable" };

    static readonly string[] Tables =
    {
        "AccountLevelTable", "AchievementTable", "AdvAreaInfoTable", "AdvClearPointRewardTable",
        "AdvRepeatClearRewardTable", "AdvRewardTable", "AdvScenarioTable", "AdvStageTable",
        "AttributeMixTable", "AttributeTable", "CastleTable", "ChallengeModeTable", "ChatFilterTable",
        "ConstellationStarPosTable", "ConstellationTable", "CostumeTable", "CountryTable",
        "DialogueTable", "DungeonModeTable", "EffectInfoTable", "EquipItemEnchantPointTable",
        "EquipItemEnchantTable", "EquipItemInvenTable", "EquipItemMainOptionTable",
        "EquipItemPrefixTable", "EquipItemSetTable", "EquipItemTable", "EventLinkTable",
        "FailedTipTable", "GlobalTable", "GuardianLevelTable", "GuardianTable",
        "GuildAttendRewardTable", "GuildContributionRewardTable", "GuildLevelTable", "GuildMarkTable",
        "GuildRankRewardTable", "GuildSkillTable", "HelpTable", "HeroCollectionBookTable",
        "HeroEnchantEXPInfoTable", "HeroEnchantLevelInfoTable", "HeroEvolutionConditionTable",
        "HeroEvolutionTable", "HeroItemInvenTable", "HeroMixTable", "HeroTable",
        "HeroTranscendencePriceTable", "HeroTranscendenceTable", "ItemTable", "LevelTable",
        "MakeItemTable", "MonsterTable", "OptionTable", "PetTable", "PlunderListTable",
        "PlunderMissionGradeTable", "PlunderMissionPointTable", "PlunderMissionRewardTable",
        "PlunderMissionTargetTable", "PlunderTipStringTable", "PopStoreAOSTable", "PopStoreIOSTable",
        "PushMessageTable", "PvPGradeTable", "PvPJoinRewardTable", "PvPRankRewardtable",
        "PvpArenaRankPointGetTable", "RequestMessageTable", "SelectPluckTable", "ShardTable",
        "SkillInfoTable", "SlangFilter1Table", "SlangFilter2Table", "StaffTable", "StoreAOSTable",
        "StoreTable", "SummonTable", "TipStringTable", "TownObjectTable",
        "TownTable", "TutorialScenarioTable", "TutorialSettingTable", "VipTable"
    };

    bool _loadingComplete = false;

    /// <summary>
    /// Reads one table's XML into the table class named tableName.
    /// </summary>
    public static void InitializeTable(string xmlText, string tableName)
    {
        XmlSerializer serializer = new XmlSerializer(Type.GetType(tableName, true));
        using (StringReader reader = new StringReader(xmlText))
        {
            serializer.Deserialize(reader);
        }
    }

    /// <summary>
    /// Reads every table from the files shipped with the game.
    /// </summary>
    public static void LoadTableFromPC()
    {
        Instance._loadingComplete = false;
        LoadTables(LanguageManager.GetTextTablePath(), TextTables);
        LoadTables(LanguageManager.GetXmlInPackagePath(), Tables);
        Instance._loadingComplete = true;
    }

    static void LoadTables(string path, string[] names)
    {
        for (int i = 0; i < names.Length; i++)
        {
            TextAsset textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>(path + names[i]);
            InitializeTable(textAsset.ToString(), names[i]);
        }
    }

    public bool IsLoadingCompleate()
    {
        return _loadingComplete;
    }
}
