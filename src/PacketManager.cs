using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handler registry and request queue. Requests queued by SendPacketWaitRequest go out one at a
/// time: the head of _recvWaitPacketSeq is sent, and the next one only after a reply carrying the
/// head's sequence number has come back. Frames pushed by the sockets are handed to their handlers
/// on the main thread in Update.
/// </summary>
public class PacketManager : MonoBehaviour
{
    public static PacketManager Instance = null;

    public Dictionary<PacketType, EventHandler> _packetEvent = new Dictionary<PacketType, EventHandler>();
    public List<CPacket> _recvWaitPacketSeq = new List<CPacket>();

    bool _waitSent = false;
    Queue<CPacket> _recvPackets = new Queue<CPacket>();

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>Makes sure a packet manager runs; the scene normally holds one already.</summary>
    /// <summary>Sends a request body through the wait queue, as the managers' Send_C2S_ methods do.</summary>
    public static void SendRequest(object packetData, PacketType type)
    {
        CPacket packet = new CPacket();
        packet.AddBsonPacket(packetData, type);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public static void Start()
    {
        if (Instance == null)
            new GameObject("PacketManager").AddComponent<PacketManager>();
    }

    /// <summary>A later handler for the same type replaces the earlier one.</summary>
    public void AddPacket(PacketType type, EventHandler handler)
    {
        _packetEvent[type] = handler;
    }

    public void AddRecvWaitPacket(CPacket packet)
    {
        _recvWaitPacketSeq.Add(packet);
        SendWaitPacket();
    }

    /// <summary>Drops every request still waiting, the one in flight included.</summary>
    public void StopWaitPacket()
    {
        _recvWaitPacketSeq.Clear();
        _waitSent = false;
    }

    /// <summary>Called by the sockets for each whole frame received.</summary>
    public void PushPacket(CPacket packet)
    {
        lock (_recvPackets)
        {
            _recvPackets.Enqueue(packet);
        }
    }

    void SendWaitPacket()
    {
        if (!_waitSent && _recvWaitPacketSeq.Count > 0 && ClientSocket.Instance != null && ClientSocket.Instance.IsConnect)
        {
            _waitSent = true;
            ClientSocket.Instance.SendPacket(_recvWaitPacketSeq[0]);
        }
    }

    void Update()
    {
        SendWaitPacket();
        while (true)
        {
            CPacket packet;
            lock (_recvPackets)
            {
                if (_recvPackets.Count == 0)
                    break;
                packet = _recvPackets.Dequeue();
            }

            int sequence = packet.GetSequenceNumber();
            if (sequence != 0 && _recvWaitPacketSeq.Count > 0 && _recvWaitPacketSeq[0].GetSequenceNumber() == sequence)
            {
                _recvWaitPacketSeq.RemoveAt(0);
                _waitSent = false;
            }

            EventHandler handler;
            if (_packetEvent.TryGetValue(packet.getType(), out handler) && handler != null)
                handler(packet);
            else
                Debug.Log("No handler for packet " + packet.getType());

            SendWaitPacket();
        }
    }
}
