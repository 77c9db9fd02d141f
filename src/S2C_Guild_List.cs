/// <summary>
/// Guilds a player without a guild can join.
/// </summary>
public class S2C_Guild_List
{
    public class Guild
    {
        public string guild_id;
        public string guild_name;
        public int guild_level;
        public int mark_id;
        public int member_count;
    }

    public int result;
    public Guild[] guild_list;
}
