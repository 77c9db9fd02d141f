/// <summary>
/// result is a PAJoinResult; on success the arena server to connect to.
/// </summary>
public class S2C_Pvp_Arena_Battle_Join
{
    public int result;
    public string arena_ip;
    public int arena_port;
}
