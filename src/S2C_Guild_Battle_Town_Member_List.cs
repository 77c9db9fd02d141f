/// <summary>
/// Holds only an array of Guild_Member_List_Slot entries, no result code.
/// </summary>
public class S2C_Guild_Battle_Town_Member_List
{
    public Guild_Member_List_Slot[] guild_member_list_slot;
}
