/*
 * Shows one castle's level, defence and HP, and runs its upgrade from this screen. Show stores the
 * TownObjectInfo and redraws. UpdateUI reads _info.tableData and TownInfo's guardian list, and
 * rebuilds the castle model only when the table row changes. Finishing an upgrade at once and
 * cancelling it both ask for confirmation in a message box first. Each then sends a packet and
 * shows ConnectUI until TownInfo handles the reply. TownInfo also replaces _info and calls
 * UpdateUI again whenever a new town info arrives while this screen is open.
 */
using UnityEngine;
using System;

/// <summary>
/// Info screen of the castle: its level, defence and HP, its upgrade (with the running upgrade's
/// time, instant finish for gems and cancel) and the guardians its level has opened.
/// </summary>
public class TownCastleInfoUI : MonoBehaviour
{
	public static TownCastleInfoUI Instance;

	public TownObjectInfo _info;

	public UILabel _label_Name;
	public UILabel _label_Defence;
	public UILabel _label_HP;
	public UILabel _label_UpgradingTime;
	public GameObject _upgradeButton;
	public GameObject _immediateButton;
	public GameObject _upgradeCancelButton;
	public GuardianSlotUI[] _guardianSlots;

	/// <summary>Holds the castle model.</summary>
	public GameObject _townObjectModelDummy;
	public GameObject _uiCharacter;

	/// <summary>
	/// Table ID of the model now shown; it starts at 0, so the first UpdateUI always builds a
	/// model.
	/// </summary>
	int _lastModelTableID;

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
		ShowUICharacter();
		UpdateUI();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void UpdateUI()
	{
		if (_info == null || _info.tableData == null)
			return;

		TownObjectTableData data = _info.tableData;
		_label_Name.text = string.Format("LV.{0} {1}", data.Grade, data.Name);
		_label_Defence.text = data.Defense.ToString();
		_label_HP.text = data.HP.ToString();

		// A positive build_end_time_seconds is read as an upgrade in progress. The time label,
		// instant-finish button and cancel button all follow this flag, and the upgrade button
		// takes the opposite state.
		bool upgrading = _info.build_end_time_seconds > 0;
		_label_UpgradingTime.gameObject.SetActive(upgrading);
		_label_UpgradingTime.text = GameUtil.GetTimeString(_info.build_end_time_seconds);
		_immediateButton.SetActive(upgrading);
		_upgradeCancelButton.SetActive(upgrading);
		// A HighRankID of 0 means there is no next grade, so a castle at its top grade never shows
		// an upgrade button.
		_upgradeButton.SetActive(!upgrading && data.HighRankID != 0);

		// One slot per guardian the player has, in the list's order; GuardianSlotUI hides those
		// the castle has not opened.
		GuardianInfo[] guardians = TownInfo.Instance.GuardianListData.guardian_list;
		for (int i = 0; i < _guardianSlots.Length; i++)
		{
			if (guardians != null && i < guardians.Length)
				_guardianSlots[i].SetInfo(guardians[i]);
			else
				_guardianSlots[i].gameObject.SetActive(false);
		}

		// After an upgrade the castle moves to a different table row, so the model is rebuilt. The
		// old one is destroyed first, the prefab is loaded from the town objects folder by
		// DataCode, and the new one is scaled by UIScale. The same row keeps the current model.
		if (_lastModelTableID != data.ID)
		{
			if (_uiCharacter != null)
				Destroy(_uiCharacter);

			GameObject res = ResourceManager.Instance.RetrieveObject<GameObject>(string.Format("{0}{1}", "Resources/Arts/Town/Objects/", data.DataCode));
			_uiCharacter = NGUITools.AddChild(_townObjectModelDummy, res);
			_uiCharacter.transform.localScale = Vector3.one * data.UIScale;
			_lastModelTableID = data.ID;
		}
	}

	public void DummyObjSetActive(bool isbool)
	{
		_townObjectModelDummy.SetActive(isbool);
	}

	public void HideUICharacter()
	{
		if (_uiCharacter != null)
			_uiCharacter.SetActive(false);
	}

	public void ShowUICharacter()
	{
		if (_uiCharacter != null)
			_uiCharacter.SetActive(true);
	}

	public void OnClickUpgrade()
	{
		TownObjectUpgradeUI.Instance.Show(_info);
	}

	/// <summary>
	/// The gem cost follows the share of the upgrade time left, as for other buildings.
	/// </summary>
	public void OnClickImmediate()
	{
		// The remaining time is divided by UpTime converted from 1/100 s to seconds, then
		// multiplied by UpJewelCount and rounded up. For example, UpTime 36000 (360 s), 90 s left
		// and UpJewelCount 40 give 90 / 360 * 40 = 10 gems.
		int cost = (int)Math.Ceiling(_info.build_end_time_seconds / (_info.tableData.UpTime / 100.0f) * _info.tableData.UpJewelCount);
		// The confirm action is named by the string "SendUpgradeImmediate", so renaming that
		// method means changing this string as well.
		MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("TownObjectImmediateInfo"), cost), gameObject, "SendUpgradeImmediate", InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Immediate"));
	}

	public void SendUpgradeImmediate()
	{
		C2S_ImmediateUpgradeTownObject reqPacket = new C2S_ImmediateUpgradeTownObject();
		reqPacket.uid = _info.uid;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(reqPacket, PacketType.Town_Object_Upgrade_Cash);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
		// ConnectUI stays up until TownInfo.UpgradeDone hides it when the Town_Object_Upgrade_Cash
		// or Town_Object_Upgrade_Cancel reply arrives.
		ConnectUI.Instance.Show();
	}

	public void OnClickUpgradeCancel()
	{
		MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownObjectUpgradeCancelInfo"), gameObject, "SendUpgradeCancel", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
	}

	public void SendUpgradeCancel()
	{
		C2S_TownObjectUpgradeCancel reqPacket = new C2S_TownObjectUpgradeCancel();
		reqPacket.uid = _info.uid;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(reqPacket, PacketType.Town_Object_Upgrade_Cancel);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
		ConnectUI.Instance.Show();
	}

	public void OnCloseButtonClick()
	{
		Hide();
		// Closing returns the top bar and the lobby objects to the castle lobby state, which
		// undoes what TownInfoUI.Show hid.
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
		CastleLobbyUI.Instance.TownLobbyUIObjectShow();
	}
}
