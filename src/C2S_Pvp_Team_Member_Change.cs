/// <summary>
/// Carries teamMember, an int array, as its only field.
/// </summary>
public class C2S_Pvp_Team_Member_Change
{
    public int[] teamMember;
}
