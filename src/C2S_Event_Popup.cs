/// <summary>
/// Carries a single int field named place.
/// </summary>
public class C2S_Event_Popup
{
    public int place;
}
