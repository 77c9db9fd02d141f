/// <summary>
/// The town's buildings with their stores and make points as they are now.
/// </summary>
public class S2C_Town_Object_Update
{
    public int result;
    public TownObjectInfo[] town_objects;
}
