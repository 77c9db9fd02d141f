using UnityEngine;

/// <summary>
/// Hero stats for the hero screens: an owned hero's stats with everything that adds to them, and
/// the table stats of a hero (or another player's hero) at a given level and enchant step.
/// </summary>
public class HeroUIDataManager : MonoBehaviour
{
	public static HeroUIDataManager Instance;

	void Awake()
	{
		Instance = this;
	}

	public HeroUIConst.HeroStatus HeroStatus(HeroInfo hero)
	{
		if (hero == null || hero.tableData == null)
			return null;

		hero.UpdateEquipItemInfos();
		HeroUIConst.HeroStatus status = new HeroUIConst.HeroStatus();
		status.attack = hero.Attack;
		status.defense = hero.Defense;
		status.hp = hero.HP;
		return status;
	}

	public HeroUIConst.HeroStatus HeroStatusGet(HeroTableData data, int level, int step)
	{
		HeroInfo hero = TableHero(data);
		HeroUIConst.HeroStatus status = new HeroUIConst.HeroStatus();
		status.attack = hero.AttackFormula(level, step, true);
		status.defense = hero.DefenseFormula(level, step, true);
		status.hp = hero.HPFormula(level, step, true);
		return status;
	}

	public HeroStatus SomeoneHeroStatus(SomeoneInfo someone, HeroTableData data)
	{
		if (someone == null || data == null)
			return null;

		HeroInfo hero = TableHero(data);
		HeroStatus status = new HeroStatus();
		status.attack = hero.AttackFormula(someone.level, someone.enchant, true);
		status.defense = hero.DefenseFormula(someone.level, someone.enchant, true);
		status.hp = hero.HPFormula(someone.level, someone.enchant, true);
		return status;
	}

	private static HeroInfo TableHero(HeroTableData data)
	{
		HeroInfo hero = new HeroInfo();
		hero.hero_table_id = data.ID;
		return hero;
	}
}
