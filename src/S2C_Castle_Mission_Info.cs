/// <summary>
/// The player's castle mission: idx is the target's PlunderMissionTargetTable row, try_count how
/// often it was tried today, myMissionPoint the points gathered this week.
/// </summary>
public class S2C_Castle_Mission_Info
{
    public int result;
    public int idx;
    public int try_count;
    public int myMissionPoint;
}
