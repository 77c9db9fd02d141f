/// <summary>
/// Holds a result code plus one reward item ID and count.
/// </summary>
public class S2C_Town_Daily_Battle_Get_Reward
{
    public int result;
    public int item_id;
    public int item_count;
}
