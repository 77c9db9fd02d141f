/// <summary>
/// The player's town: its buildings and the seconds its protective shield still lasts.
/// </summary>
public class S2C_Town_Info
{
    public int result;
    public int protective_time_seconds;
    public TownObjectInfo[] town_objects;
}
