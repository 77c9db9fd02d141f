/// <summary>
/// Holds a result code with EquipInfo records from before and after.
/// </summary>
public class S2C_Equip_Enchant
{
    public int result;
    public EquipInfo oldEquip;
    public EquipInfo equip;
}
