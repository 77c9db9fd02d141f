/*
 * Drives the guardian screen around one selected GuardianInfo, found in the town's guardian list
 * by the kind of the active tab. A tab click sets _selectedType and _selected, then UpdateUI
 * rebuilds the labels, stars, skill icons and a freshly loaded model under _characterPosition.
 * Level-up and upgrade clicks check their limits locally and open GuardianUpgradePopup. The Send_
 * methods post requests for _selected, and the Recv_ handlers registered in Awake apply the
 * server's answer and redraw.
 */
using UnityEngine;

/// <summary>
/// Guardian screen: one tab per guardian kind, the chosen guardian's model, grade, level and
/// skills, its level-up (paid in the item its level row asks for) and its grade upgrade (paid in
/// gold, opened by the castle's level).
/// </summary>
public class GuardianUI : MonoBehaviour
{
	/// <summary>
	/// The level cap, checked before a level-up and again after each successful one; PetMaxLevel
	/// returns this same value.
	/// </summary>
	public const int kPetMaxLevel = 30;

	public static GuardianUI Instance;

	public UIToggle[] _guardianTab;
	public GameObject _characterPosition;
	public UILabel _label_Name;
	public UILabel _label_Level;
	public UISprite[] _sprite_Stars;
	public UISprite[] _sprite_Skill;

	GuardianInfo _selected;
	GuardianTypeEnum _selectedType;
	GameObject _model;

	public int PetMaxLevel { get { return kPetMaxLevel; } }

	void Awake()
	{
		Instance = this;
		// Instance is set first so other screens can reach this one while it starts hidden; packet
		// handlers are registered once here, not on each Show.
		gameObject.SetActive(false);

		PacketManager.Instance.AddPacket(PacketType.Guardian_LevelUp, Recv_S2C_Guardian_LevelUp);
		PacketManager.Instance.AddPacket(PacketType.Guardian_Upgrade, Recv_S2C_Guardian_Upgrade);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		GuardianCharacterSetAcive(true);
		if (TownCastleInfoUI.Instance != null)
			TownCastleInfoUI.Instance.HideUICharacter();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		// The castle screen's character comes back only if that screen is still open.
		if (TownCastleInfoUI.Instance != null && TownCastleInfoUI.Instance.gameObject.activeSelf)
			TownCastleInfoUI.Instance.ShowUICharacter();
	}

	public void GuardianCharacterSetAcive(bool active)
	{
		_characterPosition.SetActive(active);
	}

	/// <summary>
	/// Shows the guardian of the given kind and turns its tab on.
	/// </summary>
	public void TabClickSet(GuardianTypeEnum type, UIToggle tab)
	{
		_selectedType = type;
		tab.value = true;

		_selected = null;
		GuardianInfo[] guardians = TownInfo.Instance.GuardianListData.guardian_list;
		// The first guardian whose table row has the tab's GuardianType wins. With no list or no
		// match, _selected stays null and UpdateUI clears the labels.
		if (guardians != null)
			_selected = System.Array.Find(guardians, val => val._tableData != null && val._tableData.GuardianType == (int)type);

		UpdateUI();
	}

	public void OnClickTab()
	{
		for (int i = 0; i < _guardianTab.Length; i++)
		{
			// Tab index i stands for GuardianTypeEnum value i + 1. Only a tab that is on and
			// differs from the current kind triggers a switch, so clicking the tab already shown
			// does nothing.
			if (_guardianTab[i].value && (int)_selectedType != i + 1)
			{
				TabClickSet((GuardianTypeEnum)(i + 1), _guardianTab[i]);
				return;
			}
		}
	}

	void UpdateUI()
	{
		// The previous model is destroyed on every redraw, even when nothing is selected, so
		// models never pile up under _characterPosition.
		if (_model != null)
			Destroy(_model);

		if (_selected == null || _selected._tableData == null)
		{
			_label_Name.text = string.Empty;
			_label_Level.text = string.Empty;
			return;
		}

		GuardianTableData data = _selected._tableData;
		_label_Name.text = string.Format("{0} {1}", data.ClassName, data.Name);
		_label_Level.text = string.Format("Lv{0}", _selected.level);
		for (int i = 0; i < _sprite_Stars.Length; i++)
		{
			// Stars below the grade are lit: Grade 3 lights stars 0, 1 and 2 and hides the rest.
			_sprite_Stars[i].gameObject.SetActive(i < data.Grade);
		}
		for (int i = 0; i < _sprite_Skill.Length; i++)
		{
			// Slots at or beyond SkillCount, and slots whose skill row is missing, are hidden.
			SkillInfoTableData skill = i < data.SkillCount ? Table<SkillInfoTableData>.GetProperty(data.SkillID[i]) : null;
			_sprite_Skill[i].gameObject.SetActive(skill != null);
			if (skill != null)
				_sprite_Skill[i].spriteName = skill.SkillIcon;
		}

		// DataCode is appended to the character path to name the model resource.
		GameObject res = ResourceManager.Instance.RetrieveObject<GameObject>(ResourceManager.CharacterPath() + data.DataCode);
		_model = NGUITools.AddChild(_characterPosition, res);
		_model.transform.localScale = Vector3.one * data.UIScale;
	}

	public void OnClickInfo()
	{
		if (_selected != null)
			GuardianInfoUI.Instance.Show(_selected);
	}

	public void OnClickLevelUp()
	{
		if (_selected == null)
			return;

		// A guardian already at the cap gets a message instead of the popup.
		if (_selected.level >= PetMaxLevel)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_MaxLevel"));
			return;
		}
		GuardianUpgradePopup.Instance.ShowLevelUp(_selected._tableData.Grade, _selected.level, _selectedType);
	}

	/// <summary>
	/// The next grade needs a castle level above its LevelCheck, as the guardian slots do.
	/// </summary>
	public void OnClickUpgrade()
	{
		if (_selected == null)
			return;

		GuardianTableData data = _selected._tableData;
		GuardianTableData next = Table<GuardianTableData>.GetProperty(data.UpGradeID);
		// UpGradeID 0 and an ID with no row both count as the top grade.
		if (data.UpGradeID == 0 || next == null)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("CantUpgradeGuardian_MaxGrade"));
			return;
		}
		// Passes when the castle grade is at least the next row's LevelCheck. Castle grade 5
		// against LevelCheck 6 gives -1 and shows the message with 6 filled in; against LevelCheck
		// 5 it gives 0 and goes on.
		if (TownInfo.Instance.GetCastleTownObjectInfo().tableData.Grade - next.LevelCheck < 0)
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("txt_town_object_need_upgrade"), next.LevelCheck));
			return;
		}
		GuardianUpgradePopup.Instance.ShowUpgrade(data.Grade, data.UpGradeCost);
	}

	public void Send_C2S_Guardian_LevelUp()
	{
		C2S_Guardian_LevelUp data = new C2S_Guardian_LevelUp();
		// _selected is read without a null check, so this must follow a click that found a
		// guardian.
		data.table_id = _selected.table_id;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Guardian_LevelUp);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Guardian_LevelUp(CPacket packet)
	{
		S2C_Guardian_LevelUp data = packet.GetBsonPacket<S2C_Guardian_LevelUp>();
		// Any nonzero result closes the popup and reports the missing item; the level stays as it
		// was.
		if (data.result != 0)
		{
			GuardianUpgradePopup.Instance.Hide();
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_Need_Starlight"));
			return;
		}

		_selected.level = data.level;
		UpdateUI();
		// The spent item is kept by a town building, so the town is asked for again.
		TownInfo.Instance.Send_C2S_TownInfo();

		// Going from level 29 to 30 makes isMax true: the effect plays and the popup is not
		// reopened, since OnClickLevelUp would refuse a further step.
		bool isMax = _selected.level >= PetMaxLevel;
		GuardianUpgradePopup.Instance.LevelUpShowEffect(isMax);
		if (!isMax)
			GuardianUpgradePopup.Instance.ShowLevelUp(_selected._tableData.Grade, _selected.level, _selectedType, true);
	}

	public void Send_C2S_Guardian_Upgrade()
	{
		C2S_Guardian_Upgrade data = new C2S_Guardian_Upgrade();
		data.table_id = _selected.table_id;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Guardian_Upgrade);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Guardian_Upgrade(CPacket packet)
	{
		S2C_Guardian_Upgrade data = packet.GetBsonPacket<S2C_Guardian_Upgrade>();
		if (data.result != 0)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_Need_Cost"));
			return;
		}

		// The returned table_id names the guardian's new grade row; it is also kept in
		// TownInfo.save_open_guardian_uid.
		_selected.table_id = data.table_id;
		TownInfo.Instance.save_open_guardian_uid = data.table_id;
		UpdateUI();
		// User info is asked for again so the spent cost shows.
		UserInfo.Instance.SendUserInfo();
		GuardianUpgradeUI.Instance.Show(data.table_id);
	}

	public void OnClickClose()
	{
		Hide();
		// Closing returns to the castle info screen, with the info that screen last held.
		TownCastleInfoUI.Instance.Show(TownCastleInfoUI.Instance._info);
	}
}
