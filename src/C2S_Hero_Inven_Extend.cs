/// <summary>
/// Holds a single inven_id int as its only field.
/// </summary>
public class C2S_Hero_Inven_Extend
{
    public int inven_id;
}
