/// <summary>
/// Carries one user_id string as its only field.
/// </summary>
public class C2S_Guardian_List
{
    public string user_id;
}
