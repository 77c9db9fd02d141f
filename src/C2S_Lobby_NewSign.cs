/// <summary>
/// Carries update_time as a long, its only field.
/// </summary>
public class C2S_Lobby_NewSign
{
    public long update_time;
}
