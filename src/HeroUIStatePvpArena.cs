/// <summary>
/// Hero screen state before an arena battle: the potions chosen for it.
/// </summary>
public class HeroUIStatePvpArena : HeroUIStateBase
{
	public static HeroUIStatePvpArena Instance;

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
