/// <summary>
/// Last season's result and its rewards: for the group rank and for the overall rank.
/// </summary>
public class S2C_Pvp_Team_PreInfo
{
    public class RewardItem
    {
        public int table_id;
        public int count;
    }

    public class RewardItems
    {
        public RewardItem[] group;
        public RewardItem[] total;
    }

    public int result;
    public int pre_season_point;
    public int pre_season_rank;
    public int pre_season_group_rank;
    public RewardItems pre_season_reward_items;
}
