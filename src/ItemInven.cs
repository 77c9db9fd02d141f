using UnityEngine;

/// <summary>
/// The item inventory (potions, scrolls, materials) as the server last sent it.
/// </summary>
public class ItemInven : MonoBehaviour
{
    public static ItemInven Instance = null;

    public S2C_Item_Inven ItemInvenData = new S2C_Item_Inven();

    bool _update = false;

    /// <summary>True once the reply to the last Send_C2S_Item_Inven has arrived.</summary>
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
        PacketManager.Instance.AddPacket(PacketType.Item_Inven, Recv_S2C_Item_Inven);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void Send_C2S_Item_Inven()
    {
        _update = false;
        CPacket packet = new CPacket();
        packet.AddBsonPacket(new C2S_Item_Inven(), PacketType.Item_Inven);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    void Recv_S2C_Item_Inven(CPacket packet)
    {
        ItemInvenData = packet.GetBsonPacket<S2C_Item_Inven>();
        if (ItemInvenData.item == null)
            ItemInvenData.item = new ItemInfo[0];
        _update = true;
    }

    /// <summary>The stack with this uid; false when the inventory has none.</summary>
    public bool GetItemInfo(int uid, out ItemInfo info)
    {
        info = System.Array.Find(ItemInvenData.item, val => val.uid == uid);
        return info != null;
    }
}
