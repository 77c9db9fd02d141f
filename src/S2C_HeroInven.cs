/// <summary>
/// Holds hero records, counts, a leader uid and several party layouts as flat or jagged int arrays.
/// </summary>
public class S2C_HeroInven
{
    public HeroInfo[] hero;
    public int hero_inven_count;
    public int[][] party;
    public int[][] plunder_party;
    public int selectPartyNumber;
    public int[] hero_master_ids;
    public int mix_status_cnt;
    public int[] teamBattle_party;
    public int leader_uid;
}
