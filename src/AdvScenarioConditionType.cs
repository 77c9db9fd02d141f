/// <summary>
/// When an adventure scenario plays (AdvScenarioTable's ConditionType).
/// </summary>
public enum AdvScenarioConditionType
{
    kNone,
    kAdventureClear
}
