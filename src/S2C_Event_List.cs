using System.Collections.Generic;

/// <summary>
/// The running events, and the rates that some of them raise: adventure gold by stage ID, hero
/// enchant experience, and item enchant chance by item star.
/// </summary>
public class S2C_Event_List
{
    public int result;
    public EventData[] event_list;
    [BsonDictionary]
    public Dictionary<int, int> adv_gold_up_rate;
    public int hero_enchant_up_rate;
    [BsonDictionary]
    public Dictionary<int, int> item_enchant_up_rate;
}
