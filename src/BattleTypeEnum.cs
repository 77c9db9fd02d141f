/// <summary>
/// Enumerates battle kinds, with kBattleTypeNone as the default zero.
/// </summary>
public enum BattleTypeEnum
{
    kBattleTypeNone,
    kAdvQuest,
    kTownBattle,
    kPvpArena,
    kPvpTeam,
    kSkillTest,
    kChallengeTower,
    kBossRaid,
}
