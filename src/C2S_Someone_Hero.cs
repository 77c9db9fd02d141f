/// <summary>
/// Carries one user_uid string as its only field.
/// </summary>
public class C2S_Someone_Hero
{
    public string user_uid;
}
