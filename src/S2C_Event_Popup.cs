/// <summary>
/// The event popup stores (PopStore table IDs) to open at the asked place.
/// </summary>
public class S2C_Event_Popup
{
    public int result;
    public int[] popup_ids;
}
