/// <summary>
/// The server's event ids (Event_List's event_list[].event_id).
/// </summary>
public enum EventID
{
    kNone,
    kAdventureGold,
    kHeroEnchantUp,
    kItemEnchantUp,
    kHeroGachaUp,
    kItemGachaUp,
    kMeterielGachaUp,
    kTargetHeroGachaUp,
    kMakeItemUp
}
