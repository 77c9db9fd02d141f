/*
 * Counts, and sells in one request, all pieces of equipment that match the checked kind and rarity
 * boxes and are neither worn nor locked. Every toggle click recounts through the same filter the
 * sale uses, so the shown count matches what is sent. Before sending, the popup requires at least
 * one kind box and one rarity box. The server reply removes the sold uids from the local
 * inventory, refreshes user info and the item list, and closes the popups.
 */
using System.Collections.Generic;
using CustomExtensions;
using UnityEngine;

/// <summary>
/// Popup that sells at once every piece of equipment of the checked kinds and rarities that no
/// hero wears and that is not locked.
/// </summary>
public class EquipSellAllPopupUI : MonoBehaviour
{
	/// <summary>
	/// The rarity boxes must stay in order from kNormal, because a piece's rarity box is found by
	/// adding its table rarity to kNormal.
	/// </summary>
	public enum CheckBoxType
	{
		kNone = 0,
		kWeapon,
		kArmor,
		kAccessory,
		kNormal,
		kMagic,
		kRare,
		kUnique,
		kLegend,
	}

	public UIToggle[] _tglCheckBoxes;		// CheckBoxType.ToIndex() 순서
	public UILabel _lblSellCount;

	public void Show()
	{
		gameObject.SetActive(true);
		UpdateCount();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private bool IsChecked(CheckBoxType type)
	{
		return _tglCheckBoxes[type.ToIndex()].value;
	}

	private static CheckBoxType KindBox(EquipInfo info)
	{
		switch (ItemManageCriteria.SortTypeOf(info))
		{
			case ItemSortTypeEnum.kWeapon: return CheckBoxType.kWeapon;
			case ItemSortTypeEnum.kArmor: return CheckBoxType.kArmor;
			case ItemSortTypeEnum.kAccessory: return CheckBoxType.kAccessory;
		}
		return CheckBoxType.kNone;
	}

	/// <summary>
	/// Uids of the checked pieces; locked counts the checked pieces left out for their lock.
	/// </summary>
	private List<int> GetSellUids(out int locked)
	{
		List<int> uids = new List<int>();
		locked = 0;
		foreach (EquipInfo info in EquipInven.Instance.InfoLists.Values)
		{
			CheckBoxType kind = KindBox(info);
			// Example: a piece with rarity 2 maps to kNormal + 2, which is kRare. Worn pieces and
			// pieces of no listed kind are skipped before any lock check.
			if (info.equip_hero_uid > 0 || kind == CheckBoxType.kNone || !IsChecked(kind) || !IsChecked(CheckBoxType.kNormal + (int)info.tableData.Rare))
				continue;
			// Locked pieces are counted only so that an empty result can report the lock as the
			// reason.
			if (info.is_lock > 0)
				locked++;
			else
				uids.Add(info.uid);
		}
		return uids;
	}

	public void OnClickCheckBox()
	{
		UpdateCount();
	}

	private void UpdateCount()
	{
		int locked;
		if (_lblSellCount != null)
			_lblSellCount.text = GetSellUids(out locked).Count.ToString();
	}

	public void OnClickCancel()
	{
		ManagementPopupUI.Instance.HideAll();
	}

	public void OnClickSellAll()
	{
		HeroManageUI manageUI = HeroManageUI.Instance;
		if (!IsChecked(CheckBoxType.kWeapon) && !IsChecked(CheckBoxType.kArmor) && !IsChecked(CheckBoxType.kAccessory))
		{
			manageUI.ClientError(HeroManageUI.ClientErrorEnum.kEquipSellAllNoType);
			return;
		}
		if (!IsChecked(CheckBoxType.kNormal) && !IsChecked(CheckBoxType.kMagic) && !IsChecked(CheckBoxType.kRare) && !IsChecked(CheckBoxType.kUnique) && !IsChecked(CheckBoxType.kLegend))
		{
			manageUI.ClientError(HeroManageUI.ClientErrorEnum.kEquipSellAllNoRare);
			return;
		}

		int locked;
		List<int> uids = GetSellUids(out locked);
		if (uids.Count == 0)
		{
			// An empty list reports the lock error when at least one checked piece was held back
			// by its lock, and the no-uid error otherwise.
			manageUI.ClientError(locked > 0 ? HeroManageUI.ClientErrorEnum.kEquipSellAllLock : HeroManageUI.ClientErrorEnum.kEquipSellAllNoUID);
			return;
		}

		C2S_Equip_Sell data = new C2S_Equip_Sell();
		data.uids = uids.ToArray();
		// The reply handler is registered just before the request is sent.
		PacketManager.Instance.AddPacket(PacketType.Equip_Sell, Recv_S2C_Equip_Sell);
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Equip_Sell);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	private void Recv_S2C_Equip_Sell(CPacket packet)
	{
		HeroManageUI manageUI = HeroManageUI.Instance;
		if (packet == null)
		{
			manageUI.ClientError(HeroManageUI.ClientErrorEnum.kOnAfterSellAllNoPacket);
			return;
		}

		S2C_Equip_Sell result = packet.GetBsonPacket<S2C_Equip_Sell>();
		if (result == null)
			manageUI.ClientError(HeroManageUI.ClientErrorEnum.kOnAfterSellAllNoPacketDecode);
		else if (result.result != 0)
			manageUI.ClientError(HeroManageUI.ClientErrorEnum.kServerError);
		else
		{
			for (int i = 0; result.uids != null && i < result.uids.Length; i++)
				EquipInven.Instance.InfoLists.Remove(result.uids[i]);
			UserInfo.Instance.SendUserInfo();
			ManagementPopupUI.Instance.HideAll();
			manageUI.RefreshItemList();
		}
	}
}
