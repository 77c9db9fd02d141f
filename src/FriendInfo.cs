/// <summary>
/// A friend, a friend request or a found player as the friend packets send them.
/// is_send_point is true once friendship points went to this friend today.
/// </summary>
public class FriendInfo
{
	public string user_uid;
	public string nickname;
	public int last_connect_time;
	public int rep_chr_table_id;
	public int hero_level;
	public int hero_enchant;
	public int hero_attribute_id;
	public int trans_level;
	public bool is_send_point;
}
