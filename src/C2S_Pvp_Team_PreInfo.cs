/// <summary>
/// Declares no fields; an instance holds no values.
/// </summary>
public class C2S_Pvp_Team_PreInfo
{
}
