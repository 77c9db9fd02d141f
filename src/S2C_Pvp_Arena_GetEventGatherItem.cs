/// <summary>
/// Gather items of a collect event (gather_type is an EventGatherType) got in the arena.
/// </summary>
public class S2C_Pvp_Arena_GetEventGatherItem
{
    public int gather_type;
    public int count;
}
