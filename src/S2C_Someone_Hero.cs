/// <summary>
/// Holds SomeoneInfo records and a jagged int array named party.
/// </summary>
public class S2C_Someone_Hero
{
    public SomeoneInfo[] heros;
    public int[][] party;
}
