/// <summary>
/// Hero screen state before a team battle: the potions chosen for it.
/// </summary>
public class HeroUIStatePvpTeam : HeroUIStateBase
{
	public static HeroUIStatePvpTeam Instance;

	public UIToggle[] _tglPortions;

	void Awake()
	{
		Instance = this;
	}

	public int[] GetSelectPortion()
	{
		return SelectPortion(_tglPortions);
	}
}
