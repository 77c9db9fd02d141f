using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The big event store popups. Screens ask the server which popups open at their place
/// (Send_C2S_EventPopup) and report the clicks that can open some (Send_C2S_EventCount); the
/// popups wait in _listEventPopupData and show one at a time over _uiObj.
/// </summary>
public class BigSizeEventPopupUI : MonoBehaviour
{
    public enum EventOpenType
    {
        kNone,
        kAdvClick,
        kShopClick,
        kShopGoldTabClick,
        kHeroEnchantClick
    }

    public enum EventPopupCallPlace
    {
        kNone,
        kMainLobby,
        kAdvMap,
        kAdvReady,
        kAdvResult,
        kHeroEnchant,
        kItemCreate,
        kShopDraw,
        kShopGold,
        kTeamBattle
    }

    public static BigSizeEventPopupUI Instance = null;

    public GameObject _uiObj;
    public UILabel _label_Name;
    public UILabel _label_Cost;

    public bool _isWaitPacket = false;
    public List<PopStoreBaseTableData> _listEventPopupData = new List<PopStoreBaseTableData>();

    void Awake()
    {
        Instance = this;
        PacketManager.Instance.AddPacket(PacketType.Event_Popup, Recv_S2C_Event_Popup);
        PacketManager.Instance.AddPacket(PacketType.Event_Count, Recv_S2C_Event_Count);
        _uiObj.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void Send_C2S_EventPopup(EventPopupCallPlace place)
    {
        _isWaitPacket = true;
        C2S_Event_Popup send = new C2S_Event_Popup();
        send.place = (int)place;
        CPacket packet = new CPacket();
        packet.AddBsonPacket(send, PacketType.Event_Popup);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    void Recv_S2C_Event_Popup(CPacket packet)
    {
        _isWaitPacket = false;
        S2C_Event_Popup recv = packet.GetBsonPacket<S2C_Event_Popup>();
        if (recv.result == 0 && recv.popup_ids != null)
        {
            for (int i = 0; i < recv.popup_ids.Length; ++i)
            {
                PopStoreAOSTableData data = Table<PopStoreAOSTableData>.GetProperty(recv.popup_ids[i]);
                if (data != null)
                    _listEventPopupData.Add(data);
            }
        }
        ShowNext();
    }

    public void Send_C2S_EventCount(EventOpenType openType)
    {
        C2S_Event_Count send = new C2S_Event_Count();
        send.open_type = (int)openType;
        CPacket packet = new CPacket();
        packet.AddBsonPacket(send, PacketType.Event_Count);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    void Recv_S2C_Event_Count(CPacket packet)
    {
    }

    void ShowNext()
    {
        if (_listEventPopupData.Count == 0)
        {
            _uiObj.SetActive(false);
            return;
        }

        PopStoreBaseTableData data = _listEventPopupData[0];
        _label_Name.text = data.Name;
        _label_Cost.text = data.Cost.ToString("0.##");
        _uiObj.SetActive(true);
    }

    /// <summary>
    /// Buys the package shown as its store product (Store_ID): the event purchase's reply is the
    /// shop's, which hands a money product to the platform.
    /// </summary>
    public void OnClickBuy()
    {
        StoreAOSTableData store = Table<StoreAOSTableData>.GetProperty(_listEventPopupData[0].Store_ID);
        ShopUI.Instance._activeProductData = store;
        C2S_ShopUI_Purchase send = new C2S_ShopUI_Purchase();
        send.id = store.ID;
        send.isVerify = store.Sell_Item_ID == 0;
        PacketManager.SendRequest(send, PacketType.Event_Purchase);
    }

    /// <summary>Closes the popup shown; the next one waiting comes up.</summary>
    public void OnClickClose()
    {
        if (_listEventPopupData.Count > 0)
            _listEventPopupData.RemoveAt(0);
        ShowNext();
    }

    /// <summary>Closes the popup and drops every one waiting.</summary>
    public void HideExit()
    {
        _listEventPopupData.Clear();
        _uiObj.SetActive(false);
    }
}
