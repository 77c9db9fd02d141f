/// <summary>
/// Last season's result in one PvP battle as the server sends it with the season reward: the
/// rank and top percentage reached, the season group, how many games were played and the guild
/// contribution.
/// </summary>
public class PvpArenaReward
{
    public int rank;
    public float rank_per;
    public int season_group;
    public int joinCount;
    public int guildContribute;
}
