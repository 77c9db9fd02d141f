/// <summary>
/// Holds hero_uids as a jagged array, an array of int arrays.
/// </summary>
public class C2S_Hero_Place
{
    public int[][] hero_uids;
}
