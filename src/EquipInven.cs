/*
 * Caches the player's equipment by uid from the full inventory reply, and keeps it in step with
 * each later request's reply. Other screens read ownership, worn slots, sets and summed options
 * from here. Actions go out through Send, which keeps one pending request and its callback. Each
 * reply handler applies a successful result to the cache and refreshes the heroes' cached options
 * and, where needed, the management screen. It then always calls AfterRecv, so the caller's
 * callback runs even when the request failed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The equipment inventory by uid as the server last sent it, what each hero wears, and the
/// requests that change it (enchant, inventory extension, equip, unequip). A request's reply is
/// applied here, then handed to the caller's AfterRecvPacket.
/// </summary>
public class EquipInven : MonoBehaviour
{
    /// <summary>
    /// Called with the reply packet of the request it was given to.
    /// </summary>
    public delegate void AfterRecvPacket(object value);

    public static EquipInven Instance = null;

    /// <summary>
    /// Keyed by equipment uid. Replaced as a whole by each inventory reply and edited in place by
    /// the action replies.
    /// </summary>
    Dictionary<int, EquipInfo> _infoLists = new Dictionary<int, EquipInfo>();
    bool _update = false;

    AfterRecvPacket _afterRecvPacket = null;
    /// <summary>
    /// The request last sent through Send; reply handlers read back from it the uids and ids they
    /// apply. Only one request and callback are held, so a second Send before the reply replaces
    /// them.
    /// </summary>
    object _afterRecvData = null;
    /// <summary>
    /// Gold price of the pending enchant, taken off the local gold when the reply is applied.
    /// </summary>
    int _enchantPrice = 0;

    public Dictionary<int, EquipInfo> InfoLists
    {
        get { return _infoLists; }
    }

    /// <summary>True once the reply to the last Send_C2S_Equip_Inven has arrived.</summary>
    public bool IsUpdate
    {
        get { return _update; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        PacketManager.Instance.AddPacket(PacketType.Equip_Inven, Recv_S2C_Equip_Inven);
        PacketManager.Instance.AddPacket(PacketType.Equip_Enchant, Recv_S2C_Equip_Enchant);
        PacketManager.Instance.AddPacket(PacketType.Equip_Inven_Extend, Recv_S2C_Equip_Inven_Extend);
        PacketManager.Instance.AddPacket(PacketType.Equip_Hero_AutoEquip, Recv_S2C_Equip_Hero_AutoEquip);
        PacketManager.Instance.AddPacket(PacketType.Equip_Hero_UnEquip, Recv_S2C_Equip_Hero_UnEquip);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>An action's request is kept, with the caller's callback, until its reply.</summary>
    void Send(object packetData, PacketType type, AfterRecvPacket afterRecvPacket)
    {
        _afterRecvPacket = afterRecvPacket;
        _afterRecvData = packetData;
        PacketManager.SendRequest(packetData, type);
    }

    void AfterRecv(object packetData)
    {
        // The callback is taken and both fields are cleared before it runs, so a callback that
        // sends a new request keeps that request's pending state.
        AfterRecvPacket afterRecvPacket = _afterRecvPacket;
        _afterRecvPacket = null;
        _afterRecvData = null;
        if (afterRecvPacket != null)
            afterRecvPacket(packetData);
    }

    /// <summary>The heroes' cached equipment options follow the inventory.</summary>
    void UpdateHeroEquipOptions()
    {
        if (HeroInven.Instance == null)
            return;
        foreach (HeroInfo hero in HeroInven.Instance.InfoLists.Values)
            hero.UpdateEquipItemInfos();
    }

    /// <summary>The hero management screen shows what its hero wears now (its own callbacks leave it to this).</summary>
    void RefreshHeroManage()
    {
        if (HeroManageUI.Instance == null || !HeroManageUI.Instance.gameObject.activeInHierarchy)
            return;
        HeroManageUI.Instance.UpdateHeroEquip();
        HeroManageUI.Instance.RefreshItemList();
        HeroManageUI.Instance.RefreshHeroDisplay();
    }

    #region Inventory
    public void Send_C2S_Equip_Inven()
    {
        // IsUpdate reads false from here until the reply is applied.
        _update = false;
        PacketManager.SendRequest(new C2S_Equip_Inven(), PacketType.Equip_Inven);
    }

    void Recv_S2C_Equip_Inven(CPacket packet)
    {
        S2C_Equip_Inven recv = packet.GetBsonPacket<S2C_Equip_Inven>();

        // The cache is cleared first, so pieces missing from the reply are gone; a uid listed
        // twice keeps its last entry.
        _infoLists.Clear();
        if (recv.equip != null)
        {
            for (int i = 0; i < recv.equip.Length; ++i)
                _infoLists[recv.equip[i].uid] = recv.equip[i];
        }
        UpdateHeroEquipOptions();

        _update = true;
    }

    public EquipInfo GetEquipInfo(int uid)
    {
        EquipInfo info = null;
        _infoLists.TryGetValue(uid, out info);
        return info;
    }

    /// <summary>What the hero wears, by slot (equipment uid).</summary>
    public Dictionary<EquipEnum.Place, int> GetHeroEquips(int heroUID)
    {
        // Example: hero 7 wearing uids 10 and 12 in slots 1 and 3 gives {1: 10, 3: 12}. A heroUID
        // of 0 or below, or pieces with no table row, give nothing. Two pieces on one slot leave
        // whichever one the enumeration reaches last.
        Dictionary<EquipEnum.Place, int> result = new Dictionary<EquipEnum.Place, int>();
        foreach (EquipInfo info in _infoLists.Values)
        {
            if (heroUID > 0 && info.equip_hero_uid == heroUID && info.tableData != null)
                result[(EquipEnum.Place)info.tableData.SlotNumber] = info.uid;
        }
        return result;
    }

    /// <summary>The set pieces the hero wears, by set ID (equipment uids).</summary>
    public Dictionary<int, int[]> GetHeroSetItems(int heroUID)
    {
        Dictionary<int, List<int>> sets = new Dictionary<int, List<int>>();
        foreach (EquipInfo info in _infoLists.Values)
        {
            // A Set_ID of 0 marks a piece that belongs to no set.
            if (heroUID > 0 && info.equip_hero_uid == heroUID && info.tableData != null && info.tableData.Set_ID > 0)
            {
                if (!sets.ContainsKey(info.tableData.Set_ID))
                    sets.Add(info.tableData.Set_ID, new List<int>());
                sets[info.tableData.Set_ID].Add(info.uid);
            }
        }

        Dictionary<int, int[]> result = new Dictionary<int, int[]>();
        foreach (KeyValuePair<int, List<int>> pair in sets)
            result.Add(pair.Key, pair.Value.ToArray());
        return result;
    }

    /// <summary>
    /// The options of what the hero wears, summed by option type: each piece's main option, its
    /// sub options and its prefix.
    /// </summary>
    public Dictionary<OptionTypeEnum, int> GetHeroEquipOptionMap(int heroUID)
    {
        Dictionary<OptionTypeEnum, int> result = new Dictionary<OptionTypeEnum, int>();
        foreach (EquipInfo info in _infoLists.Values)
        {
            if (heroUID <= 0 || info.equip_hero_uid != heroUID)
                continue;

            // Options of the same type add up: a main option of 100 and a prefix of 50 on the same
            // type give 150.
            AddOption(result, info.main_option, info.main_option_value);
            foreach (KeyValuePair<OptionTypeEnum, int> pair in info.GetSubOptionMap())
                AddOption(result, pair.Key, pair.Value);
            if (info.prefix_table_id > 0 && info.prefixTableData != null)
                AddOption(result, info.prefixTableData.Attribute_Type, info.prefixTableData.Attribute_Stat);
        }
        return result;
    }

    static void AddOption(Dictionary<OptionTypeEnum, int> map, OptionTypeEnum optionType, int value)
    {
        // kNONE_OPTION is skipped, so empty option slots add no entry. A missing key starts from 0
        // through TryGetValue.
        if (optionType == OptionTypeEnum.kNONE_OPTION)
            return;
        int current;
        map.TryGetValue(optionType, out current);
        map[optionType] = current + value;
    }

    /// <summary>Takes everything off a hero that is gone (sold or used in a mix).</summary>
    public void RemoveAllHeroEquip(int heroUID)
    {
        // Clears the wearer locally only; no request is sent.
        foreach (EquipInfo info in _infoLists.Values)
        {
            if (info.equip_hero_uid == heroUID)
                info.equip_hero_uid = 0;
        }
    }
    #endregion

    #region Enchant and extension
    public void EnchantItem(AfterRecvPacket afterRecvPacket, int baseUID, int materialUID, int price)
    {
        C2S_Equip_Enchant send = new C2S_Equip_Enchant();
        send.base_uid = baseUID;
        send.material_uid = materialUID;
        // Kept so the reply handler can take this price off the local gold.
        _enchantPrice = price;
        Send(send, PacketType.Equip_Enchant, afterRecvPacket);
    }

    /// <summary>
    /// Success (0) and failure (1) both use up the material and the gold; the base piece is
    /// replaced by the server's new state of it.
    /// </summary>
    void Recv_S2C_Equip_Enchant(CPacket packet)
    {
        S2C_Equip_Enchant recv = packet.GetBsonPacket<S2C_Equip_Enchant>();
        C2S_Equip_Enchant send = (C2S_Equip_Enchant)_afterRecvData;

        // Any other result, or a missing equip, leaves the cache and gold untouched, but the
        // enchant screen and the callback still get the reply.
        if ((recv.result == 0 || recv.result == 1) && recv.equip != null)
        {
            _infoLists[recv.equip.uid] = recv.equip;
            if (send != null)
                _infoLists.Remove(send.material_uid);

            // Gold is reduced locally by the price the caller passed; it is not read from the
            // reply.
            UserInfo.Instance.UserInfoData.gold -= _enchantPrice;
            if (TopInfoUI.Instance != null)
                TopInfoUI.Instance.UpdateGoldLabel();
            UpdateHeroEquipOptions();
        }

        if (EquipEnchantUI.Instance != null)
            EquipEnchantUI.Instance.EnchantResultAni(recv);

        AfterRecv(recv);
    }

    public void EquipInvenExtend(AfterRecvPacket afterRecvPacket, int invenID)
    {
        C2S_Equip_Inven_Extend send = new C2S_Equip_Inven_Extend();
        send.inven_id = invenID;
        Send(send, PacketType.Equip_Inven_Extend, afterRecvPacket);
    }

    void Recv_S2C_Equip_Inven_Extend(CPacket packet)
    {
        S2C_Equip_Inven_Extend recv = packet.GetBsonPacket<S2C_Equip_Inven_Extend>();
        C2S_Equip_Inven_Extend send = (C2S_Equip_Inven_Extend)_afterRecvData;

        // Example: a row with Add_Inven 10 raises EquipInvenCount by 10 and sets
        // EquipInvenBuyCount to that row's ID. The cost comes from gem when the cost item is the
        // jewel type, from gold when it is the gold type, and from neither otherwise.
        if (recv.result == (int)S2C_Equip_Inven_Extend.ResultType.SUCCESS && send != null)
        {
            EquipItemInvenTableData tableData = Table<EquipItemInvenTableData>.GetProperty(send.inven_id);
            if (tableData != null)
            {
                UserInfo.Instance.UserInfoData.accountInfo.EquipInvenCount += tableData.Add_Inven;
                UserInfo.Instance.UserInfoData.accountInfo.EquipInvenBuyCount = tableData.ID;

                ItemTableData costData = Table<ItemTableData>.GetProperty(tableData.CostItemID);
                if (costData != null && costData.ItemType == ItemTypeEnum.kJewel)
                {
                    UserInfo.Instance.UserInfoData.gem -= tableData.CostItemCount;
                    TopInfoUI.Instance.UpdateGemLabel();
                }
                else if (costData != null && costData.ItemType == ItemTypeEnum.kGold)
                {
                    UserInfo.Instance.UserInfoData.gold -= tableData.CostItemCount;
                    TopInfoUI.Instance.UpdateGoldLabel();
                }
            }
        }

        AfterRecv(recv);
    }
    #endregion

    #region Equip and unequip
    public void AutoEquip(AfterRecvPacket afterRecvPacket, int heroUID, ref int[] equipUIDs)
    {
        C2S_Equip_Hero_AutoEquip send = new C2S_Equip_Hero_AutoEquip();
        send.hero_uid = heroUID;
        send.equip_uids = equipUIDs;
        Send(send, PacketType.Equip_Hero_AutoEquip, afterRecvPacket);
    }

    /// <summary>Each new piece goes on the hero and pushes out what its slot held.</summary>
    void Recv_S2C_Equip_Hero_AutoEquip(CPacket packet)
    {
        S2C_Equip_Hero_AutoEquip recv = packet.GetBsonPacket<S2C_Equip_Hero_AutoEquip>();
        C2S_Equip_Hero_AutoEquip send = (C2S_Equip_Hero_AutoEquip)_afterRecvData;

        // The worn map is rebuilt for each piece, so later pieces see earlier changes. Example:
        // hero 7 wears 10 in slot 2 and the request lists 11 for slot 2; 10 is taken off and 11
        // put on. A piece already worn in its own slot is not taken off by itself.
        if (recv.result == 0 && send != null && send.equip_uids != null)
        {
            for (int i = 0; i < send.equip_uids.Length; ++i)
            {
                EquipInfo info = GetEquipInfo(send.equip_uids[i]);
                if (info == null || info.tableData == null)
                    continue;

                Dictionary<EquipEnum.Place, int> worn = GetHeroEquips(send.hero_uid);
                int oldUID;
                if (worn.TryGetValue((EquipEnum.Place)info.tableData.SlotNumber, out oldUID) && oldUID != info.uid)
                    _infoLists[oldUID].equip_hero_uid = 0;

                info.equip_hero_uid = send.hero_uid;
            }
            UpdateHeroEquipOptions();
            RefreshHeroManage();
        }

        AfterRecv(recv);
    }

    public void UnEquipItem(AfterRecvPacket afterRecvPacket, int heroUID, int[] equipUIDs)
    {
        C2S_Equip_Hero_UnEquip send = new C2S_Equip_Hero_UnEquip();
        send.hero_uid = heroUID;
        send.equip_uids = equipUIDs;
        Send(send, PacketType.Equip_Hero_UnEquip, afterRecvPacket);
    }

    void Recv_S2C_Equip_Hero_UnEquip(CPacket packet)
    {
        S2C_Equip_Hero_UnEquip recv = packet.GetBsonPacket<S2C_Equip_Hero_UnEquip>();
        C2S_Equip_Hero_UnEquip send = (C2S_Equip_Hero_UnEquip)_afterRecvData;

        if (recv.result == 0 && send != null && send.equip_uids != null)
        {
            for (int i = 0; i < send.equip_uids.Length; ++i)
            {
                EquipInfo info = GetEquipInfo(send.equip_uids[i]);
                // Only pieces still worn by the requested hero are taken off; any others are left
                // as they are.
                if (info != null && info.equip_hero_uid == send.hero_uid)
                    info.equip_hero_uid = 0;
            }
            UpdateHeroEquipOptions();
            RefreshHeroManage();
        }

        AfterRecv(recv);
    }
    #endregion
}
