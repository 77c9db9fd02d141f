/// <summary>
/// result 0 joined, 1 the guild is full, 2 refused.
/// </summary>
public class S2C_Guild_Join
{
    public int result;
    public string guild_id;
}
