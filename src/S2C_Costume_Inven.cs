using System.Collections.Generic;

/// <summary>
/// The costumes the user owns, and the costume worn by each hero kind (hero table ID to costume
/// table ID).
/// </summary>
public class S2C_Costume_Inven
{
    public int result;
    public int[] costume_ids;
    [BsonDictionary]
    public Dictionary<int, int> equip_costume;
}
