using UnityEngine;

/// <summary>
/// The end of a town battle: stars, win or loss, the loot per building kind and the trophies, or
/// for a castle mission the points gained on top of the points held before it and its reward.
/// </summary>
public class TownBattleResultUI : MonoBehaviour
{
	public static TownBattleResultUI Instance;

	public GameObject _townBattleObj;
	public GameObject _missionObj;
	public GameObject _winObj;
	public GameObject _loseObj;
	public UISprite[] _sprite_Stars;
	public UILabel[] _label_GetPoint;
	public UILabel _label_Trophy;
	public UILabel _label_MissionPoint;
	public UILabel _label_TotalMissionPoint;
	public Transform enemy_build_position;

	/// <summary>Mission points held before the mission, to show the gain against.</summary>
	public int BeforePoint;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	void ShowCommon()
	{
		gameObject.SetActive(true);
		TopInfoUI.Instance.Hide();

		bool isWin = TownBattleManager.Instance.IsWin();
		_winObj.SetActive(isWin);
		_loseObj.SetActive(!isWin);

		int destroyCount = TownBattleManager.Instance.DestroyObjectCount();
		for (int i = 0; i < _sprite_Stars.Length; i++)
		{
			_sprite_Stars[i].gameObject.SetActive(destroyCount >= Table<GlobalTableData>.GetProperty(string.Format("PlunderGet{0}StarDestoryObjectCount", i + 1)).Note);
		}
	}

	public void ShowTownBattleResult()
	{
		ShowCommon();
		_townBattleObj.SetActive(true);
		_missionObj.SetActive(false);

		S2C_Town_Battle_End end = TownBattleManager.Instance._townBattleEnd;
		// The labels follow TownObjectTypeEnum from kTree on.
		for (int i = 0; i < _label_GetPoint.Length; i++)
		{
			int point = end.get_points != null && i + 1 < end.get_points.Length ? end.get_points[i + 1] : 0;
			_label_GetPoint[i].text = point.ToString("N0");
		}
		_label_Trophy.text = string.Format("{0} ({1}{2})", end.total_trophy, end.get_trophy >= 0 ? "+" : string.Empty, end.get_trophy);
	}

	public void ShowMissionModeResult()
	{
		ShowCommon();
		_townBattleObj.SetActive(false);
		_missionObj.SetActive(true);

		S2C_Castle_Mission_End end = TownBattleManager.Instance._castleMissionEnd;
		_label_MissionPoint.text = string.Format("+{0}", end.mission_point);
		_label_TotalMissionPoint.text = string.Format("{0} → {1}", BeforePoint, end.total_mission_point);

		ItemTableData item = Table<ItemTableData>.GetProperty(end.reward_item_id);
		if (item != null)
		{
			enemy_build_position.gameObject.SetActive(false);
			CastleMissionRewardUI.Instance.Show(item.IconID, end.reward_item_count.ToString());
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClickOk()
	{
		TownBattleUI.Instance.GoBack();
	}
}
