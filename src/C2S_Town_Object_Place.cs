/// <summary>
/// Carries two int arrays, uid and town_place_index.
/// </summary>
public class C2S_Town_Object_Place
{
    public int[] uid;
    public int[] town_place_index;
}
