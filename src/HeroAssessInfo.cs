/// <summary>
/// One player's line about a hero kind and how many others recommended it.
/// </summary>
public class HeroAssessInfo
{
    public string nickname;
    public string text;
    public int recommend;
}
