/// <summary>
/// One castle on the guild battle map: its owner, place, castle table row and the stars taken.
/// </summary>
public class Guild_Deploy_List_Slot
{
	public int index;
	public string user_uid;
	public string guild_id;
	public string nickname;
	public int hero_night_level;
	public int star_count;
}
