/// <summary>
/// Declares no fields, so an instance holds nothing.
/// </summary>
public class C2S_Hero_Skill_Order_List
{
}
