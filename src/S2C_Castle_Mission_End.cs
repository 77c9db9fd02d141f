/// <summary>
/// Castle mission end reply; TownBattleManager shows the finish only when result is 0.
/// </summary>
public class S2C_Castle_Mission_End
{
    public int result;
    public int mission_point;
    public int total_mission_point;
    public int reward_item_id;
    public int reward_item_count;
}
