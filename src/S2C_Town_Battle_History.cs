/// <summary>
/// Attacks on the player's town; recent_logout_history marks those since the last logout.
/// </summary>
public class S2C_Town_Battle_History
{
    public class History
    {
        public int destroy_object_count;
        public bool recent_logout_history;
        public string attacker_uid;
        public string attacker_nickname;
        public int battle_time;
        public int[] lost_points;
        public bool is_revenge;
    }

    public History[] history_list;
}
