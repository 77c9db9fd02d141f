/// <summary>
/// Holds a uid and a gemPrice, both of them ints.
/// </summary>
public class C2S_Hero_RandomLv
{
    public int uid;
    public int gemPrice;
}
