/// <summary>
/// Holds a result code and an array of GuardianInfo records.
/// </summary>
public class S2C_Guardian_List
{
    public int result;
    public GuardianInfo[] guardian_list;
}
