/*
 * Shows one owned equipment piece from EquipInven by uid, or a stone by table id alone. Its
 * buttons turn on or off depending on whether the piece is worn or locked and whether a hero is
 * selected. Equip and unequip go through EquipInven's requests. Lock, sell and option change are
 * sent from here, each with a reply handler registered for its packet type. Each successful reply
 * ends in OnAfterChange, which redraws this popup from the current inventory and then refreshes
 * the hero management screen.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Info popup of one piece of equipment: name, grade, enchant, rarity and options, and what can
/// be done with it: equip it on the selected hero or take it off, enchant it, change its options,
/// lock it, sell it. The same popup shows an attribute stone by table id, with its mix panel.
/// </summary>
public class EquipInfoPopupUI : MonoBehaviour
{
	public UILabel _lblName;
	public UILabel _lblEnchant;
	public UILabel _lblRare;
	public UISprite _imgIcon;
	public UISprite[] _sprGrade;
	public UILabel[] _lblOptions;
	public UISprite _sprLock;
	public UISprite _sprSetItem;
	public UIButton _btnEquip;
	public UIButton _btnUnEquip;
	public UIButton _btnSell;
	public GameObject _objAttributeMix;

	/// <summary>
	/// Uid of the shown piece. It is 0 while a stone shown by table id is open, which makes the
	/// enchant, option change and redraw paths do nothing.
	/// </summary>
	private int _uid = 0;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClickClose()
	{
		if (_objAttributeMix != null)
			_objAttributeMix.SetActive(false);
		Hide();
	}

	public void UpdateInfo(int uid)
	{
		UpdateInfo(uid, false);
	}

	public void UpdateInfo(int uid, bool isSetItem)
	{
		EquipInfo info = EquipInven.Instance.GetEquipInfo(uid);
		// A uid that is no longer in the inventory closes the popup and leaves _uid as it was.
		if (info == null || info.tableData == null)
		{
			OnClickClose();
			return;
		}

		_uid = uid;
		SetTable(info.tableData);
		_lblEnchant.text = info.enchant > 0 ? string.Format("+{0}", info.enchant) : string.Empty;

		List<string> options = OptionTexts(info);
		// Labels beyond the option count are hidden; with three lines and five labels, labels 3
		// and 4 are turned off.
		for (int i = 0; i < _lblOptions.Length; i++)
		{
			_lblOptions[i].gameObject.SetActive(i < options.Count);
			if (i < options.Count)
				_lblOptions[i].text = options[i];
		}

		_sprLock.gameObject.SetActive(info.is_lock > 0);
		_sprSetItem.gameObject.SetActive(isSetItem);
		// Equip needs an unworn piece and a hero selected on the management screen. Sell needs an
		// unworn, unlocked piece, and OnClickSell checks this same flag.
		_btnEquip.isEnabled = info.equip_hero_uid == 0 && HeroManageUI.Instance != null && HeroManageUI.Instance.GetSelectHeroUID() > 0;
		_btnUnEquip.isEnabled = info.equip_hero_uid > 0;
		_btnSell.isEnabled = info.equip_hero_uid == 0 && info.is_lock == 0;
	}

	/// <summary>
	/// Shows an attribute stone by table id; it can only be looked at and mixed.
	/// </summary>
	public void SetEquipAttiributeInfo(int tid)
	{
		EquipItemTableData data = Table<EquipItemTableData>.GetProperty(tid);
		if (data == null)
			return;

		_uid = 0;
		SetTable(data);
		_lblEnchant.text = string.Empty;
		for (int i = 0; i < _lblOptions.Length; i++)
			_lblOptions[i].gameObject.SetActive(false);
		_sprLock.gameObject.SetActive(false);
		_sprSetItem.gameObject.SetActive(false);
		_btnEquip.isEnabled = _btnUnEquip.isEnabled = _btnSell.isEnabled = false;
	}

	private void SetTable(EquipItemTableData data)
	{
		_lblName.text = data.Name;
		_lblRare.text = EquipEnum.GetRarityStringGrade(data.Rare);
		_imgIcon.spriteName = data.Icon_Name;
		// Shows one grade sprite per star, from the left: Star 3 with five sprites turns on the
		// first three.
		for (int i = 0; i < _sprGrade.Length; i++)
			_sprGrade[i].gameObject.SetActive(data.Star > i);
	}

	/// <summary>
	/// One line per option, "name value": prefix, main, then sub options, with the units of
	/// OptionTable (Divide_1 100 is hundredths of a percent for prefix and main; any Divide_1 but 1
	/// divides a sub option into a percent).
	/// </summary>
	public static List<string> OptionTexts(EquipInfo info)
	{
		List<string> lines = new List<string>();
		OptionTableData option;
		// Example: with Divide_1 100, a prefix or main value of 1250 shows as 12.5%; with any
		// other Divide_1, the raw value shows with thousands grouping. A sub option of 150 shows
		// as 1.5% with Divide_1 100 and as 150 with Divide_1 1.
		if (info.prefix_table_id > 0 && info.prefixTableData != null && (option = OptionTable.GetPropertyFromOptionType(info.prefixTableData.Attribute_Type)) != null)
			lines.Add(option.Name + " " + (option.Divide_1 == 100 ? (info.prefixTableData.Attribute_Stat / 100f).ToString("0.##") + "%" : info.prefixTableData.Attribute_Stat.ToString("N0")));
		if (info.main_option != OptionTypeEnum.kNONE_OPTION && (option = OptionTable.GetPropertyFromOptionType(info.main_option)) != null)
			lines.Add(option.Name + " " + (option.Divide_1 == 100 ? (info.main_option_value / 100f).ToString("0.##") + "%" : info.main_option_value.ToString("N0")));
		Dictionary<OptionTypeEnum, int> subOptions = info.GetSubOptionMap();
		if (subOptions != null)
		{
			foreach (KeyValuePair<OptionTypeEnum, int> kvp in subOptions)
			{
				if ((option = OptionTable.GetPropertyFromOptionType(kvp.Key)) != null)
					lines.Add(option.Name + " " + (option.Divide_1 == 1 ? kvp.Value.ToString("N0") : ((float)kvp.Value / option.Divide_1).ToString("0.##") + "%"));
			}
		}
		return lines;
	}

	public void OnClickEquip()
	{
		EquipInfo info = EquipInven.Instance.GetEquipInfo(_uid);
		int heroUid = HeroManageUI.Instance != null ? HeroManageUI.Instance.GetSelectHeroUID() : 0;
		// Nothing is sent unless the piece is known and a hero is selected.
		if (info == null || heroUid <= 0)
			return;

		// 같은 자리의 장비를 이 장비로 바꾼 영웅의 장비 목록.
		Dictionary<EquipEnum.Place, int> equips = EquipInven.Instance.GetHeroEquips(heroUid);
		if (equips == null)
			equips = new Dictionary<EquipEnum.Place, int>();
		// Writing this uid into its slot overwrites the uid that slot held, so the array sent
		// lists each slot once. A hero wearing nothing sends just this uid.
		equips[(EquipEnum.Place)info.tableData.SlotNumber] = _uid;
		int[] items = new int[equips.Count];
		equips.Values.CopyTo(items, 0);
		EquipInven.Instance.AutoEquip(OnAfterChange, heroUid, ref items);
	}

	public void OnClickUnEquip()
	{
		EquipInfo info = EquipInven.Instance.GetEquipInfo(_uid);
		if (info != null && info.equip_hero_uid > 0)
			EquipInven.Instance.UnEquipItem(OnAfterChange, info.equip_hero_uid, new int[] { _uid });
	}

	public void OnClickEnchant()
	{
		if (_uid <= 0)
			return;

		// The uid is copied before the popups are hidden and the enchant screen is added, and
		// Setup is handed that copy.
		int uid = _uid;
		ManagementPopupUI.Instance.HideAll();
		ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kEquipEnchantUI);
		EquipEnchantUI.Instance.Setup(uid);
	}

	public void OnClickLock()
	{
		EquipInfo info = EquipInven.Instance.GetEquipInfo(_uid);
		if (info == null)
			return;

		C2S_Equip_Lock data = new C2S_Equip_Lock();
		data.uid = _uid;
		// Toggles the lock: a locked piece asks for 0, an unlocked one for 1. The popup changes
		// only when the reply's is_lock is applied.
		data.is_lock = info.is_lock > 0 ? 0 : 1;
		Send(PacketType.Equip_Lock, data, Recv_S2C_Equip_Lock);
	}

	public void OnClickSell()
	{
		// A sellable piece goes through a message box that is given this object and the OnSell
		// method name. Otherwise a message says the piece cannot be sold.
		if (_btnSell.isEnabled)
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_msgAskSell"), gameObject, "OnSell");
		else
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kEquipSellAllLock"));
	}

	public void OnSell()
	{
		C2S_Equip_Sell_One data = new C2S_Equip_Sell_One();
		data.uid = _uid;
		Send(PacketType.Equip_Sell_One, data, Recv_S2C_Equip_Sell_One);
	}

	public void OnClickOptionChange()
	{
		if (_uid <= 0)
			return;

		C2S_Equip_Option_Change data = new C2S_Equip_Option_Change();
		data.uid = _uid;
		Send(PacketType.Equip_Option_Change, data, Recv_S2C_Equip_Option_Change);
	}

	public void OnClickAttributeMix()
	{
		if (_objAttributeMix != null)
			_objAttributeMix.SetActive(!_objAttributeMix.activeSelf);
	}

	private void Send(PacketType type, object data, EventHandler handler)
	{
		// The handler is registered for this packet type before the request goes out, so it is in
		// place when the reply arrives.
		PacketManager.Instance.AddPacket(type, handler);
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, type);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	private void Recv_S2C_Equip_Lock(CPacket packet)
	{
		S2C_Equip_Lock result = packet.GetBsonPacket<S2C_Equip_Lock>();
		EquipInfo info = EquipInven.Instance.GetEquipInfo(result.uid);
		if (result.result != 0 || info == null)
		{
			HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kServerError);
			return;
		}

		info.is_lock = result.is_lock;
		OnAfterChange(result);
	}

	private void Recv_S2C_Equip_Sell_One(CPacket packet)
	{
		S2C_Equip_Sell_One result = packet.GetBsonPacket<S2C_Equip_Sell_One>();
		if (result.result != 0)
		{
			HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kServerError);
			return;
		}

		EquipInven.Instance.InfoLists.Remove(result.uid);
		UserInfo.Instance.SendUserInfo();
		// The popup closes before OnAfterChange, so the activeSelf check there skips redrawing the
		// sold piece, which is no longer in the inventory.
		OnClickClose();
		OnAfterChange(result);
	}

	private void Recv_S2C_Equip_Option_Change(CPacket packet)
	{
		S2C_Equip_Option_Change result = packet.GetBsonPacket<S2C_Equip_Option_Change>();
		if (result.result != 0 || result.equip == null)
		{
			HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kServerError);
			return;
		}

		// The server's new piece replaces the cached one. The old and new states go to the option
		// change popup after the lists are refreshed.
		EquipInven.Instance.InfoLists[result.equip.uid] = result.equip;
		UserInfo.Instance.SendUserInfo();
		OnAfterChange(result);
		ManagementPopupUI.Instance.ShowEquipOptionChange(ref result.oldEquip, ref result.equip);
	}

	/// <summary>
	/// Shows the piece and the hero management screen as they are now.
	/// </summary>
	private void OnAfterChange(object result)
	{
		// Redraws this popup only while it is open and shows an owned piece; the hero screen
		// refreshes either way.
		if (gameObject.activeSelf && _uid > 0)
			UpdateInfo(_uid, HeroManageUI.Instance.GetHeroEquipIsSetItem(_uid));

		HeroManageUI.Instance.UpdateHeroEquip();
		HeroManageUI.Instance.RefreshItemList();
		HeroManageUI.Instance.RefreshHeroDisplay();
	}
}
