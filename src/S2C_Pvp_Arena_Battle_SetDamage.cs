/// <summary>
/// Another player's C2S_Pvp_Arena_Battle_SetDamage, handed on by the arena server with its user_uid.
/// </summary>
public class S2C_Pvp_Arena_Battle_SetDamage : C2S_Pvp_Arena_Battle_SetDamage
{
    public int user_uid;
}
