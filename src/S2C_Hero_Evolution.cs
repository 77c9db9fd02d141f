/*
 * Holds an evolution result, new and previous table IDs, and a BsonDictionary-marked int
 * dictionary.
 */
using System.Collections.Generic;

public class S2C_Hero_Evolution
{
    public int result;
    public int uid;
    public int table_id;
    public int tid_before;
    [BsonDictionary]
    public Dictionary<int, int> skill_enchant_list;
}
