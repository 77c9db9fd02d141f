/// <summary>
/// Holds a result code and an array of EquipInfo records.
/// </summary>
public class S2C_Equip_Inven
{
    public int result;
    public EquipInfo[] equip;
}
