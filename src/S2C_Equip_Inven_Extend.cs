public class S2C_Equip_Inven_Extend
{
    /// <summary>ERROR_PASS and ERROR_INIT_FAIL are raised by the client itself.</summary>
    public enum ResultType
    {
        SUCCESS,
        ERROR_NOT_ENOUGH_GEM,
        ERROR_EXTEND_MAX,
        ERROR_PASS = 98,
        ERROR_INIT_FAIL
    }

    public int result;
}
