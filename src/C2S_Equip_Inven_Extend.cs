/// <summary>
/// Holds a single inven_id int and nothing else.
/// </summary>
public class C2S_Equip_Inven_Extend
{
    public int inven_id;
}
