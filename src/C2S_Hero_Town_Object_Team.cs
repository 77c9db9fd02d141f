/// <summary>
/// Carries only party, a jagged array of int arrays.
/// </summary>
public class C2S_Hero_Town_Object_Team
{
    public int[][] party;
}
