/// <summary>
/// result 0 made, 1 the name is taken, 2 not enough gold.
/// </summary>
public class S2C_Guild_Create
{
    public int result;
    public string guild_id;
}
