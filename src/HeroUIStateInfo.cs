/// <summary>
/// Hero screen state that shows the active hero's info.
/// </summary>
public class HeroUIStateInfo : HeroUIStateBase
{
	public static HeroUIStateInfo Instance;

	void Awake()
	{
		Instance = this;
	}
}
