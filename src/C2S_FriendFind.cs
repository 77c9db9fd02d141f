/// <summary>
/// Carries a nickname string as its only field.
/// </summary>
public class C2S_FriendFind
{
    public string nickname;
}
