/// <summary>
/// The attendance event: the day reached, and whether this request gave today's reward
/// (reward_item_id, reward_count).
/// </summary>
public class S2C_AttendEvent
{
    public int result;
    public int attend_day;
    public bool is_reward;
    public int reward_item_id;
    public int reward_count;
}
