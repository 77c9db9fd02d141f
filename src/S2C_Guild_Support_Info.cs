/// <summary>
/// Nests two record types: members lists Support_Member entries, and each of those lists its own
/// Dispatch_Hero entries in heroes. Every member is a public field, and there is no behavior.
/// </summary>
public class S2C_Guild_Support_Info
{
    public class Dispatch_Hero
    {
        public int hero_uid;
        public int hero_tid;
        public int trans;
        public string dispatch_member_uid;
        public string dispatch_member_name;
        public int remain_time;
    }

    public class Support_Member
    {
        public string member_uid;
        public string member_name;
        public int member_hero_tid;
        public int member_hero_trans;
        public int dispatch_building;
        public int dispatch_cnt;
        public Dispatch_Hero[] heroes;
    }

    public Support_Member[] members;
}
