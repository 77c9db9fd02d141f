/// <summary>
/// The account as the server sends it; UserInfo keeps it as UserInfoData.
/// </summary>
public class S2C_User_Info
{
    public int result;
    public string nickname;
    public string guild_id;
    public int gold;
    public int gem;
    public int friendship_point;
    public int sweep_point;
    public int play_point;
    public int vip_point;
    public int constellationID;
    public int attackPoint;
    public int defencePoint;
    public int hp;
    public bool isBuyMonthPackage;
    public int adv_clear_index;
    public int adv_star_reward;
    public AccountInfo accountInfo;
    public AdvAreaInfo[] adv_area_info;
    public AreaBossShard[] areaBossShard;
}
