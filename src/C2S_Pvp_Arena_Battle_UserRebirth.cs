/// <summary>
/// Field-free class whose instances carry no values.
/// </summary>
public class C2S_Pvp_Arena_Battle_UserRebirth
{
}
