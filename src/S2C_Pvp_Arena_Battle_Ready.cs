/// <summary>
/// The player's place in the arena room: its arena uid, its start zone, and whether the match is
/// already running.
/// </summary>
public class S2C_Pvp_Arena_Battle_Ready
{
    public int result;
    public int user_uid;
    public int start_zone_index;
    public bool is_start;
}
