using UnityEngine;

/// <summary>
/// The panel that holds the shared hero list (HeroUIShare) under the hero screens.
/// </summary>
public class HeroUIShareList : MonoBehaviour
{
	public static HeroUIShareList Instance;

	public HeroUIShare _ui;

	void Awake()
	{
		Instance = this;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
