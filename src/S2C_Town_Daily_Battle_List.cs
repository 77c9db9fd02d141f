/// <summary>
/// Today's daily raid targets (also the reply to a refresh, with its result code).
/// </summary>
public class S2C_Town_Daily_Battle_List
{
    public class Target
    {
        public string user_uid;
        public string nickname;
        public int level;
        public bool is_clear;
    }

    public int result;
    public Target[] targets;
}
