using UnityEngine;

/// <summary>
/// The former hero list of the team screen: its scroll camera, whether it shows every hero
/// (building placement) or the team, and the new-hero marks.
/// </summary>
public class HeroListUI_OLD : MonoBehaviour
{
	public static HeroListUI_OLD Instance;

	public UIDraggableCamera _heroCardCamera;
	public bool _isRecovery = false;
	public bool IsViewListAll = false;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Whether any hero got since the list was last seen is unplaced.
	/// </summary>
	public bool IsNewSign
	{
		get { return HeroInven.Instance != null && HeroInven.Instance.CheckNewSign(); }
	}

	public bool CheckNewSign(HeroInfo hero)
	{
		return hero.town_object_seq == 0 && !hero.IsPartyMember() && 0 < hero.create_time
			&& HeroInven.Instance.GetUpdateTimeNewSign() < hero.create_time;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the list before the hero info opens; _isRecovery says to show it again on return.
	/// </summary>
	public void HideBefore()
	{
		if (_heroCardCamera != null)
			_heroCardCamera.gameObject.SetActive(false);
	}
}
