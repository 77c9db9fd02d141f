/// <summary>
/// result is a PAStartResult.
/// </summary>
public class S2C_Pvp_Arena_Battle_Start
{
    public int result;
}
