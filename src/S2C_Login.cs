/// <summary>
/// Holds the login result, user ID, nickname number, tutorial value, two flags and two lock timers.
/// </summary>
public class S2C_Login
{
    public int result;
    public string userID;
    public long nickname_no;
    public int reward;
    public long tutorial;
    public bool ui_coupon;
    public bool isIosScreening;
    public int block_unlock_time;
    public int unlock_time_seconds;
}
