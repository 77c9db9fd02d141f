using UnityEngine;

/// <summary>
/// Info screen of a town gate: level, defence and HP, the upgrade (the same rule and popup as
/// other buildings) and the time left of a running upgrade.
/// </summary>
public class TownGateInfoUI : MonoBehaviour
{
	public static TownGateInfoUI Instance;

	public TownObjectInfo _info;

	public UILabel _label_Name;
	public UILabel _label_Defence;
	public UILabel _label_HP;
	public UILabel _label_UpgradingTime;
	public GameObject _upgradeButton;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show(TownObjectInfo info)
	{
		_info = info;
		gameObject.SetActive(true);
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownObjectInfo);
		TopInfoUI.Instance.SetTitleLabel(info.tableData.Name);

		TownObjectTableData data = info.tableData;
		_label_Name.text = string.Format("LV.{0} {1}", data.Grade, data.Name);
		_label_Defence.text = data.Defense.ToString();
		_label_HP.text = data.HP.ToString();
		_label_UpgradingTime.gameObject.SetActive(info.build_end_time_seconds > 0);
		_label_UpgradingTime.text = GameUtil.GetTimeString(info.build_end_time_seconds);
		_upgradeButton.SetActive(data.HighRankID != 0 && info.build_end_time_seconds <= 0);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClickUpgrade()
	{
		// The castle must be above the gate's level, as for every other building.
		if (CastleLobbyUI.Instance.SaveCastleLeve <= _info.tableData.Grade)
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("txt_town_object_need_upgrade"), CastleLobbyUI.Instance.SaveCastleLeve + 1));
			return;
		}
		TownObjectUpgradeUI.Instance.Show(_info);
	}

	public void OnClickClose()
	{
		Hide();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
		CastleLobbyUI.Instance.TownLobbyUIObjectShow();
	}
}
