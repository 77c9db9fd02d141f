/// <summary>
/// A player's kills so far in the room.
/// </summary>
public class S2C_Pvp_Arena_Battle_KillCount
{
    public int user_uid;
    public int kill_count;
}
