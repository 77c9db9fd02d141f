using UnityEngine;

/// <summary>
/// Castle mission screen: the target town the server picked (a PlunderMissionTargetTable row),
/// the mission grade, today's tries and this week's mission points with the rewards they reach.
/// </summary>
public class CastleMissionUI : MonoBehaviour
{
	public static CastleMissionUI Instance;

	public UILabel label_target_name;
	public UILabel label_grade_name;
	public UILabel label_mission_point;
	public UILabel label_try_count;
	public UILabel[] label_reward_need_point;
	public UISprite[] sprite_reward_icon;
	public Transform target_building_position;

	PlunderMissionTargetTableData _missionTargetData;
	public PlunderMissionTargetTableData MissionTargetData
	{
		get { return _missionTargetData; }
		set { _missionTargetData = value; }
	}

	public S2C_Castle_Mission_Info S2C_MissionData
	{
		get { return CastleLobbyUI.Instance.MyCastleMissionInfo; }
	}

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		CastleLobbyUI.Instance.TownLobbyUIObjectHide();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleMissionUI);
		UpdateUI();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		// Opened from the PvP mode choice (in the main lobby), it goes back to the choice.
		if (Application.loadedLevelName != "castle_lobby")
		{
			PvpModeUI.Instance.Show();
			return;
		}
		// The team's formation hides the castle lobby, and its return hook leaves it hidden.
		CastleLobbyUI.Instance.gameObject.SetActive(true);
		CastleLobbyUI.Instance.TownLobbyUIObjectShow();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
	}

	public void UpdateUI()
	{
		S2C_Castle_Mission_Info info = S2C_MissionData;
		if (info == null)
			return;

		_missionTargetData = Table<PlunderMissionTargetTableData>.GetProperty(info.idx);
		if (_missionTargetData != null)
		{
			label_target_name.text = _missionTargetData.Name;
			label_grade_name.text = _missionTargetData.GradeName;
		}

		label_mission_point.text = info.myMissionPoint.ToString("N0");
		label_try_count.text = string.Format("{0}/{1}", info.try_count, Table<GlobalTableData>.GetProperty("PlunderMissionChallengeCount").Note);

		// The rewards of the player's grade, in the table's order; a reached one shows its point
		// count in the grade's colour.
		PlunderMissionGradeTableData grade = Table<PlunderMissionGradeTableData>.GetProperty(TownInfo.Instance.TownBattleInfoData.grade_table_id);
		PlunderMissionRewardTableData[] rewards = grade != null
			? System.Array.FindAll(Table<PlunderMissionRewardTableData>.DataList, val => val.RewardGroup == grade.PlunderMissionRewardID)
			: new PlunderMissionRewardTableData[0];
		for (int i = 0; i < label_reward_need_point.Length; i++)
		{
			bool has = i < rewards.Length;
			label_reward_need_point[i].gameObject.SetActive(has);
			sprite_reward_icon[i].gameObject.SetActive(has);
			if (!has)
				continue;

			label_reward_need_point[i].text = rewards[i].NeedMissionPoint <= info.myMissionPoint
				? string.Format("[77d75d]{0}", rewards[i].NeedMissionPoint)
				: rewards[i].NeedMissionPoint.ToString();
			ItemTableData item = Table<ItemTableData>.GetProperty(rewards[i].RewardItemID);
			sprite_reward_icon[i].spriteName = item != null ? item.IconID : string.Empty;
		}
	}

	/// <summary>
	/// Opens the target's enemy screen.
	/// </summary>
	public void OnClickTarget()
	{
		if (_missionTargetData == null || S2C_MissionData == null)
			return;

		CastleMissionEnemyInfoUI.Instance.Show();
		CastleMissionEnemyInfoUI.Instance.SetEneymyData(_missionTargetData);
		PlunderMissionPointTableData point = PlunderMissionPointTable.getTargetPointTableData(_missionTargetData.GroupID, _missionTargetData.DifficultyLevel);
		CastleMissionEnemyInfoUI.Instance.SetMissionGradeLabel(_missionTargetData.Name, _missionTargetData.GradeName,
			point != null ? point.MaxMissionPoint.ToString() : "0", S2C_MissionData.try_count);
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleMissionEnemyInfoUI);
	}

	public void OnClickGradeSelect()
	{
		if (target_building_position != null)
			target_building_position.gameObject.SetActive(false);
		TopInfoUI.Instance.Hide();
		MissionGradeSelectUI.Instance.Show();
	}
}
