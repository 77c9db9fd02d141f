/// <summary>
/// The match is over: the player's place in the room by kills and the rank points it got for it.
/// </summary>
public class S2C_Pvp_Arena_Battle_End
{
    public int rank;
    public int rank_point;
}
