/// <summary>
/// The join-count rewards the player has taken this season.
/// </summary>
public class S2C_Pvp_Team_Reward_List
{
    public int result;
    public int[] received_reward_ids;
}
