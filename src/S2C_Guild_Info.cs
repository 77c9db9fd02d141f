/// <summary>
/// The player's guild: name, mark, level and experience, notice, today's attendance, the
/// player's own rank (2 master, 1 sub-master, 0 member) and the members.
/// </summary>
public class S2C_Guild_Info
{
    public class Member
    {
        public string user_uid;
        public string nickname;
        public int grade;
        public int level;
        public int rep_chr_table_id;
        public int last_connect_time;
    }

    public int result;
    public string guild_id;
    public string guild_name;
    public int guild_level;
    public int guild_exp;
    public int mark_id;
    public string notice;
    public int my_grade;
    public int attend_count;
    public bool is_attend;
    public Member[] members;
}
