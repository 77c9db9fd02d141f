/// <summary>
/// Carries the uid, country, os and game_access_token fields.
/// </summary>
public class C2S_Login
{
    public string uid;
    public int country;
    public string os;
    public string game_access_token;
}
