/// <summary>
/// Holds only an array of Guild_Deploy_List_Slot entries, no result code.
/// </summary>
public class S2C_Guild_Battle_Town_Deploy_List
{
    public Guild_Deploy_List_Slot[] guild_map_list_slot;
}
