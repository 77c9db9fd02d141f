/*
 * Setup labels one button per town building with its grade and name, and a click sends the chosen
 * building's uid to GuildSupportUI and closes the panel.
 */
using UnityEngine;

/// <summary>
/// Picks the building of the player's town that the heroes sent to the player guard: one button
/// per building from kTree to kCastle.
/// </summary>
public class GuildSupportBuildingUI : MonoBehaviour
{
	public static GuildSupportBuildingUI Instance;

	public UILabel[] _label_Building;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Setup()
	{
		gameObject.SetActive(true);
		for (int i = 0; i < _label_Building.Length; i++)
		{
			// Label i stands for TownObjectTypeEnum value i + 1, so the label order must match the
			// enum and the OnClickBuilding handlers; a building the town lacks gets an empty
			// label.
			TownObjectInfo info = TownInfo.Instance.GetTownObjectFromType((TownObjectTypeEnum)(i + 1));
			_label_Building[i].text = info != null ? string.Format("LV.{0} {1}", info.tableData.Grade, info.tableData.Name) : string.Empty;
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void Select(TownObjectTypeEnum type)
	{
		TownObjectInfo info = TownInfo.Instance.GetTownObjectFromType(type);
		// A missing building does nothing and leaves the panel open.
		if (info == null)
			return;

		Hide();
		GuildSupportUI.Instance.Send_C2S_Guild_Support_Building(info.uid);
	}

	public void OnClickBuilding1() { Select(TownObjectTypeEnum.kTree); }
	public void OnClickBuilding2() { Select(TownObjectTypeEnum.kMine); }
	public void OnClickBuilding3() { Select(TownObjectTypeEnum.kSkin); }
	public void OnClickBuilding4() { Select(TownObjectTypeEnum.kMagic); }
	public void OnClickBuilding5() { Select(TownObjectTypeEnum.kForge); }
	public void OnClickBuilding6() { Select(TownObjectTypeEnum.kCastle); }
}
