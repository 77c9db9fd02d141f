/// <summary>
/// The hero inventory's mix_status_cnt: kSelect means a mix result waits for the player's choice.
/// </summary>
public enum HeroMixStatus
{
    kNone,
    kSelect
}
