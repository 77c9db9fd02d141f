/// <summary>
/// Whether the player's town is under attack now: the seconds it stays blocked, 0 when it is not.
/// </summary>
public class S2C_Town_Check_Attck
{
    public int result;
    public int blockTime;
}
