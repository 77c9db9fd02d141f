/// <summary>
/// Holds a result code and a jagged int array named party.
/// </summary>
public class S2C_Hero_Town_Object_Team
{
    public int result;
    public int[][] party;
}
