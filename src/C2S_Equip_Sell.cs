/// <summary>
/// Carries an array of uids, so several can be named at once.
/// </summary>
public class C2S_Equip_Sell
{
    public int[] uids;
}
