/// <summary>
/// Holds Normal_Event entries and two arrays of ShopCoolTimeData.
/// </summary>
public class S2C_ShopUI
{
    public Normal_Event[] normal_event;
    public ShopCoolTimeData[] cooltime_datas;
    public ShopCoolTimeData[] override_datas;
}
