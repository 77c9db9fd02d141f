/// <summary>
/// Holds a result code and three PvpArenaReward records.
/// </summary>
public class S2C_Pvp_Reward
{
    public int result;
    public PvpArenaReward pvpReward;
    public PvpArenaReward arenaReward;
    public PvpArenaReward guildReward;
}
