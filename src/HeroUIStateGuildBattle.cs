/// <summary>
/// Hero screen state before a guild battle: the potions chosen for it and whether skills are used
/// automatically.
/// </summary>
public class HeroUIStateGuildBattle : HeroUIStateBase
{
	public static HeroUIStateGuildBattle Instance;

	public UIToggle[] _tglPortions;
	public UIToggle _tglAutoSkill;

	void Awake()
	{
		Instance = this;
	}

	public bool IsAutoSkill
	{
		get { return _tglAutoSkill != null && _tglAutoSkill.value; }
	}

	public int[] GetSelectPortion()
	{
		return SelectPortion(_tglPortions);
	}

	/// <summary>The start button: asks the server for the guild battle against the picked castle.</summary>
	public void OnClickStart()
	{
		GuildBattleUI.Instance.Send_C2S_Guild_Battle_Start();
	}
}
