/// <summary>
/// The hero inventory as the server sends it (S2C_HeroInven): heroes, the three adventure parties,
/// the plunder and team battle parties and the chosen party.
/// </summary>
public class CHeroInvenData
{
	public HeroInfo[]	hero = new HeroInfo[0];
	public int			hero_inven_count;
	public int[][]		party = { new int[3], new int[3], new int[3] };
	public int[][]		plunder_party;
	public int			selectPartyNumber;
	public int[]		hero_master_ids = new int[0];
	public int			mix_status_cnt;
	public int[]		teamBattle_party;
	public int			leader_uid;

	/// <summary>
	/// Members of the party chosen by selectPartyNumber (0-based).
	/// </summary>
	public int[] SelectPartyMembers
	{
		get
		{
			if (party != null && 0 <= selectPartyNumber && selectPartyNumber < party.Length && party[selectPartyNumber] != null)
				return party[selectPartyNumber];
			return new int[0];
		}
	}
}
