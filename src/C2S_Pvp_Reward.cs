/// <summary>
/// Declares no fields; its instances carry no data.
/// </summary>
public class C2S_Pvp_Reward
{
}
