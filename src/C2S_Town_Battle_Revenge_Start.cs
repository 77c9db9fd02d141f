/// <summary>
/// Carries one target_user_uid string as its only field.
/// </summary>
public class C2S_Town_Battle_Revenge_Start
{
    public string target_user_uid;
}
