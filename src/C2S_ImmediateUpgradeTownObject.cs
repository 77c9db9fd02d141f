/// <summary>
/// Holds a single uid int as its only field.
/// </summary>
public class C2S_ImmediateUpgradeTownObject
{
    public int uid;
}
