/// <summary>
/// result is a PAUserResponeResult; on success the player comes back at its start zone.
/// </summary>
public class S2C_Pvp_Arena_Battle_UserRebirth
{
    public int result;
    public int user_uid;
    public int start_zone_index;
}
