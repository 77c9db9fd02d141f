/*
 * Holds a result code and a BsonDictionary-marked int-to-int dictionary.
 */
using System.Collections.Generic;

public class S2C_Hero_Mix_Confirm
{
    public int result;
    [BsonDictionary]
    public Dictionary<int, int> skill_enchant_list;
}
