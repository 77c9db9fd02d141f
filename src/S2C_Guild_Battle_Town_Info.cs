/// <summary>
/// Holds names, star counts and battle counts for both guilds and for the player, plus a fight time
/// limit and a state code.
/// </summary>
public class S2C_Guild_Battle_Town_Info
{
    public string my_guild_name;
    public int my_guild_star_count;
    public int my_guild_battle_count;
    public string enemy_guild_id;
    public string enemy_guild_name;
    public int enemy_guild_star_count;
    public int enemy_guild_battle_count;
    public int my_star_count;
    public int my_battle_count;
    public int fight_limit_time;
    public int guild_battle_state;
}
