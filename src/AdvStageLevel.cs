/// <summary>
/// Difficulty of an adventure stage (AdvStageTableData.DifficultyGrade, AdvAreaInfo.areaLevel).
/// </summary>
public enum AdvStageLevel
{
    kNormal,
    kHard,
    kHell,
}
