/// <summary>
/// Equipment screen state for a hero's info: keeps which hero card is selected (the active hero
/// when it opens).
/// </summary>
public class HeroUIEquipInfo : HeroUIEquipBase
{
	public static HeroUIEquipInfo Instance;

	public int SelectHeroCard;

	void Awake()
	{
		Instance = this;
	}

	public override void Show()
	{
		if (HeroInven.Instance.ActiveHero != null)
			SelectHeroCard = HeroInven.Instance.ActiveHero.uid;
		base.Show();
	}
}
