/// <summary>
/// Holds a result code plus one reward item ID and count.
/// </summary>
public class S2C_Event_Gather_GetReward
{
    public int result;
    public int reward_item_id;
    public int reward_item_count;
}
