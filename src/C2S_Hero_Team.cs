/// <summary>
/// Carries an int team and a jagged int array named party.
/// </summary>
public class C2S_Hero_Team
{
    public int team;
    public int[][] party;
}
