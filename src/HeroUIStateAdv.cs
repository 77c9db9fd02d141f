/// <summary>
/// Hero screen state of the adventure: a stage button of the stage panel opens the adventure
/// ready screen of that stage.
/// </summary>
public class HeroUIStateAdv : HeroUIStateBase
{
	public static HeroUIStateAdv Instance;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// idx is the stage's place on the shown page of ten.
	/// </summary>
	public void OnClickQuestButton(int idx)
	{
		if (AdvReadyUI.Instance != null)
			AdvReadyUI.Instance.Show(QuestStagePanel.Instance.GetStageIdx() * 10 + idx);
	}
}
