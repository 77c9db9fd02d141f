/*
 * Lists the town's buildings row by row and shows how long the town stays protected, reading
 * everything from TownInfo's stored data. Show hides the castle lobby objects and switches the top
 * bar; Hide restores both. A click hides this screen and hands the building to the castle screen
 * or the general building screen.
 */
using UnityEngine;

/// <summary>
/// Overview of the player's town: each building from kTree to kCastle with its level and stored
/// amount, and the protection time left. A row opens that building's info screen.
/// </summary>
public class TownInfoUI : MonoBehaviour
{
	public static TownInfoUI Instance;

	public UILabel[] _label_Name;
	public UILabel[] _label_Level;
	public UILabel[] _label_SaveCount;
	public UILabel _label_ProtectiveTime;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		CastleLobbyUI.Instance.TownLobbyUIObjectHide();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownInfoUI);
		UpdateUI();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		CastleLobbyUI.Instance.TownLobbyUIObjectShow();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
	}

	public void UpdateUI()
	{
		// Row i is building type i + 1.
		for (int i = 0; i < _label_Name.Length; i++)
		{
			// For example, row 0 reads building type 1. A missing building leaves that row's
			// labels empty.
			TownObjectInfo info = TownInfo.Instance.GetTownObjectFromType((TownObjectTypeEnum)(i + 1));
			_label_Name[i].text = info != null ? info.tableData.Name : string.Empty;
			_label_Level[i].text = info != null ? string.Format("LV.{0}", info.tableData.Grade) : string.Empty;
			// "N0" adds group separators, so 12345 of 20000 reads "12,345/20,000" in a culture
			// that uses commas.
			_label_SaveCount[i].text = info != null ? string.Format("{0}/{1}", info.save_point.ToString("N0"), info.tableData.MaxKeep.ToString("N0")) : string.Empty;
		}

		int protect = TownInfo.Instance.TownInfoData.protective_time_seconds;
		// The label is hidden when protection time is 0 or less; its text is set either way.
		_label_ProtectiveTime.gameObject.SetActive(protect > 0);
		_label_ProtectiveTime.text = GameUtil.GetTimeString(protect);
	}

	void OpenObject(TownObjectTypeEnum type)
	{
		TownObjectInfo info = TownInfo.Instance.GetTownObjectFromType(type);
		// A type the town lacks leaves the click doing nothing.
		if (info == null)
			return;

		// Only this object is deactivated, not Hide, so the lobby objects stay hidden and the next
		// screen sets the top bar. TownCastleInfoUI's close button shows the lobby objects again.
		gameObject.SetActive(false);
		if (type == TownObjectTypeEnum.kCastle)
			TownCastleInfoUI.Instance.Show(info);
		else
			TownObjectInfoUI.Instance.Show(info);
	}

	public void OnClickObject1() { OpenObject(TownObjectTypeEnum.kTree); }
	public void OnClickObject2() { OpenObject(TownObjectTypeEnum.kMine); }
	public void OnClickObject3() { OpenObject(TownObjectTypeEnum.kSkin); }
	public void OnClickObject4() { OpenObject(TownObjectTypeEnum.kMagic); }
	public void OnClickObject5() { OpenObject(TownObjectTypeEnum.kForge); }
	public void OnClickObject6() { OpenObject(TownObjectTypeEnum.kCastle); }
}
