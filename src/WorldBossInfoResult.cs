/// <summary>
/// S2C_WorldBossRaidInfo.result: the raid info, or a raid is going on now.
/// </summary>
public enum WorldBossInfoResult
{
    Success,
    NowRaid,
}
