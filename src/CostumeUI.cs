using UnityEngine;

/// <summary>
/// The costume screen, opened from the lobby and the shop: it shows the costume list and sets the
/// top bar to it.
/// </summary>
public class CostumeUI : MonoBehaviour
{
	public static CostumeUI Instance;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCostumeListUI);
		if (CostumeListUI.Instance != null)
			CostumeListUI.Instance.CheckHero();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
