/// <summary>
/// Another player's hero as S2C_Someone_Hero sends it, with its equipment.
/// </summary>
public class SomeoneInfo
{
	public int uid;
	public int hero_table_id;
	public int level;
	public int exp;
	public int enchant;
	public int trans_level;
	public int attribute_id;

	public EquipInfo weaponData;
	public EquipInfo armorData;
	public EquipInfo helmatData;
	public EquipInfo shoseData;
	public EquipInfo necklaceData;
	public EquipInfo ringData;

	public HeroTableData hero_data
	{
		get { return Table<HeroTableData>.GetProperty(hero_table_id); }
	}

	/// <summary>
	/// Same rule as HeroInfo.MaxLevel: 30 plus the transcendence level.
	/// </summary>
	public int MaxLevel
	{
		get { return 30 + trans_level; }
	}
}
