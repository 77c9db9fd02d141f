/// <summary>
/// Holds a battle result, a guild name, win, lose and draw counts, a win percent, coin and points.
/// </summary>
public class S2C_Guild_Battle_Town_Reward
{
    public int battle_result;
    public string guild_name;
    public int win_count;
    public int lose_count;
    public int draw_count;
    public int win_percent;
    public int guild_coin;
    public int guild_point;
}
