/// <summary>
/// Holds a single uid int and nothing else.
/// </summary>
public class C2S_TownObjectUpgradeCancel
{
    public int uid;
}
