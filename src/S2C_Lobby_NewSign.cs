/// <summary>
/// Holds an int newSign value and a long update_time.
/// </summary>
public class S2C_Lobby_NewSign
{
    public int newSign;
    public long update_time;
}
