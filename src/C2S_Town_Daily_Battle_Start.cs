/// <summary>
/// Carries one target_user_uid string; the uid comes from the daily target list.
/// </summary>
public class C2S_Town_Daily_Battle_Start
{
    public string target_user_uid;
}
