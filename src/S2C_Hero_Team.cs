/// <summary>
/// Holds a team number and a jagged int array named party.
/// </summary>
public class S2C_Hero_Team
{
    public int team;
    public int[][] party;
}
