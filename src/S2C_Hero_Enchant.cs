/*
 * Holds an enchant reply; the int-to-int dictionary carries the BsonDictionary attribute.
 */
using System.Collections.Generic;

public class S2C_Hero_Enchant
{
    public int result;
    public int base_uid;
    public int enchant;
    public int enchant_exp;
    public int[] remove_material_uids;
    [BsonDictionary]
    public Dictionary<int, int> skill_enchant_list;
}
