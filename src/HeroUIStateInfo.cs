/// <summary>
/// Hero screen state that shows the active hero's info (the leader until a hero is chosen) and
/// opens its skill upgrade and transcendence.
/// </summary>
public class HeroUIStateInfo : HeroUIStateBase
{
	public static HeroUIStateInfo Instance;

	public UILabel _lblName;
	public UILabel _lblLevel;

	void Awake()
	{
		Instance = this;
	}

	public override void Show()
	{
		base.Show();
		// Opened from a lobby it has its bar; the other contents keep theirs.
		if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kTownEquip)
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIInfo);
		HeroInfo hero = HeroInven.Instance.ActiveHero;
		_lblName.text = hero.tableData.Name;
		_lblLevel.text = string.Format("Lv.{0}/{1}", hero.level, hero.MaxLevel);
	}

	public void OnClickSkillUpgrade()
	{
		HeroSkillUpgradeUI.Instance.Show(HeroInven.Instance.ActiveHero);
	}

	public void OnClickTransLevel()
	{
		HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateTransLevel);
	}
}
