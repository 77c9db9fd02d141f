/// <summary>
/// One guild member in the guild battle member list.
/// </summary>
public class Guild_Member_List_Slot
{
	public string user_uid;
	public string nickname;
	public int rep_chr_table_id;
	public int guild_myGrade;
	public int my_attack_count;
	public int my_star_count;
	public int last_connect_time;
}
