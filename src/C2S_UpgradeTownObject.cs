/// <summary>
/// Holds a single uid int and nothing else.
/// </summary>
public class C2S_UpgradeTownObject
{
    public int uid;
}
