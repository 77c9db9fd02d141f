/// <summary>
/// Hero screen state before a town battle: the potions chosen for it.
/// </summary>
public class HeroUIStateTownBattle : HeroUIStateBase
{
	public static HeroUIStateTownBattle Instance;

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
