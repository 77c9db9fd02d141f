/// <summary>
/// Holds one reward_state int and nothing else.
/// </summary>
public class C2S_Pvp_Team_Reward_List
{
    public int reward_state;
}
