using System.Collections.Generic;

/// <summary>
/// What the hero lists show: a filter by hero type or team (SortType, FormationType), an order
/// (OrderType, IsDescend), the heroes to leave out (IsRemove*), the restrictions of the enchant,
/// mix and evolution material lists, and the selected hero. GetList applies it to HeroInven.
/// </summary>
public class HeroManageCriteria
{
	public HeroSortTypeEnum SortType;
	public HeroOrderTypeEnum OrderType;
	public bool IsDescend;
	public HeroEnum.Position FormationType;
	public HeroDisplayTypeEnum DisplayType;

	public int SelectCardUID;
	public int EquipPopupUID;
	public int ItemPopupUID;

	public bool IsRemoveLock;
	public bool IsRemovePlaced;
	public bool IsRemoveTeam;
	public bool IsRemovePlunder;
	public bool IsRemovePvpTeam;
	public bool IsRemoveGuild;

	// 강화(스킬 강화) : 같은 종류의 영웅만
	public bool IsOnlySkillEnchant;
	public int HeroKind;

	// 합성/진화 재료 조건 (0 = 조건 없음)
	public bool IsHeroMix;
	public bool IsHeroEvolution;
	public int RestrictGrade;
	public int RestrictLevel;
	public int RestrictEnchant;

	private int[] _heroTypeCounts = new int[6];

	/// <summary>
	/// Counts of the last GetList over the hero inventory, before the type filter: attack, defence,
	/// support, all-round, all, material.
	/// </summary>
	public int[] GetHeroTypeCounts
	{
		get { return _heroTypeCounts; }
	}

	public HeroInfo GetSelectHeroInfo()
	{
		if (HeroInven.Instance == null)
			return null;
		return HeroInven.Instance.GetHeroInfo(SelectCardUID);
	}

	/// <summary>
	/// Uids of the heroes that meet the criteria, in order. A selection that is no longer a hero
	/// of the inventory moves to the first of the list.
	/// </summary>
	public List<int> GetList()
	{
		List<HeroInfo> heroes = new List<HeroInfo>();
		for (int i = 0; i < _heroTypeCounts.Length; i++)
			_heroTypeCounts[i] = 0;

		if (HeroInven.Instance != null)
		{
			foreach (HeroInfo hero in HeroInven.Instance.InfoLists.Values)
			{
				if (hero == null || hero.tableData == null || IsRemoved(hero))
					continue;

				int type = TypeIndex(hero);
				_heroTypeCounts[type]++;
				_heroTypeCounts[4]++;

				if (SortType == HeroSortTypeEnum.kAll || SortType == HeroSortTypeEnum.kFormation && IsFormationMember(hero.uid)
					|| SortType >= HeroSortTypeEnum.kAttack && SortType <= HeroSortTypeEnum.kAllround && type == SortType - HeroSortTypeEnum.kAttack
					|| SortType == HeroSortTypeEnum.kMaterial && type == 5)
				{
					heroes.Add(hero);
				}
			}
		}

		heroes.Sort(Compare);

		List<int> result = heroes.ConvertAll(hero => hero.uid);
		if (GetSelectHeroInfo() == null)
			SelectCardUID = result.Count > 0 ? result[0] : 0;
		return result;
	}

	// 0~3 : HeroType, 5 : 재료 영웅
	private static int TypeIndex(HeroInfo hero)
	{
		if (hero.tableData.MaterialType > 0 || hero.tableData.HeroType < 0 || 3 < hero.tableData.HeroType)
			return 5;
		return hero.tableData.HeroType;
	}

	private bool IsRemoved(HeroInfo hero)
	{
		HeroTableData data = hero.tableData;
		return IsRemoveLock && hero.isLock
			|| IsRemovePlaced && hero.town_object_seq > 0
			|| IsRemoveTeam && hero.IsTeamMember
			|| IsRemovePlunder && HeroInven.Instance.IsPlunderPartyMember(hero.uid)
			|| IsRemovePvpTeam && hero.IsPvpTeamMember
			|| IsRemoveGuild && hero.guild_dispatch_seq > 0
			|| IsOnlySkillEnchant && data.HeroKind != HeroKind
			|| IsHeroMix && data.ComposeCheck == 1
			|| IsHeroEvolution && data.EvolutionCheck == 1
			|| RestrictGrade > 0 && data.Grade != RestrictGrade
			|| RestrictLevel > 0 && hero.level != RestrictLevel
			|| RestrictEnchant > 0 && hero.enchant != RestrictEnchant;
	}

	private bool IsFormationMember(int uid)
	{
		CHeroInvenData inven = HeroInven.Instance.HeroInvenData;
		switch (FormationType)
		{
			case HeroEnum.Position.kTeam1:
			case HeroEnum.Position.kTeam2:
			case HeroEnum.Position.kTeam3:
				int team = (int)FormationType - 1;
				return inven.party != null && team < inven.party.Length && System.Array.IndexOf(inven.party[team], uid) >= 0;
			case HeroEnum.Position.kPvpTeam:
				return HeroInven.Instance.IsPvpTeamBattleMember(uid);
			case HeroEnum.Position.kRush:
				return HeroInven.Instance.IsPlunderPartyMember(uid);
		}
		return false;
	}

	private int Compare(HeroInfo a, HeroInfo b)
	{
		int result = 0;
		if (OrderType == HeroOrderTypeEnum.kLevel)
			result = a.level.CompareTo(b.level);
		else if (OrderType == HeroOrderTypeEnum.kTid)
			result = a.hero_table_id.CompareTo(b.hero_table_id);
		else
			result = a.tableData.Grade.CompareTo(b.tableData.Grade);

		if (result == 0)
			result = a.enchant.CompareTo(b.enchant);
		if (result == 0)
			result = a.hero_table_id.CompareTo(b.hero_table_id);
		if (result == 0)
			result = b.uid.CompareTo(a.uid);
		return IsDescend ? -result : result;
	}
}
