/// <summary>
/// Has no fields; an instance carries no values.
/// </summary>
public class C2S_Town_Object_Update
{
}
