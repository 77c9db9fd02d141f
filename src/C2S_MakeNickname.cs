/// <summary>
/// Carries a nickname string and a game_access_token string.
/// </summary>
public class C2S_MakeNickname
{
    public string nickname;
    public string game_access_token;
}
