/*
 * Drives the packet layer over a real loopback TCP connection. The constructor clears both
 * singletons, creates the PacketManager and ClientSocket components, and connects a client socket
 * to a listener on a free port. It then writes that client end into ClientSocket's private fields
 * by reflection and keeps the accepted end as the peer. Deliver writes from the peer, waits for
 * the bytes, then calls the private RecvPacket and PacketManager's Update in that order, so frames
 * are parsed before they are dispatched. Kick and Login handlers append to _received, so each test
 * can count and inspect what was dispatched.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The packet layer: frames as ClientSocket reads them, the BSON body, and PacketManager's wait
/// queue. ClientSocket is given one end of a loopback connection; the test holds the other end.
/// </summary>
public class PacketTests : IDisposable
{
    readonly Socket _peer;
    readonly ClientSocket _socket;
    readonly PacketManager _manager;
    readonly List<CPacket> _received = new List<CPacket>();

    public PacketTests()
    {
        // Both singletons are cleared before the components are created, and again in Dispose, so
        // a test never starts with an Instance left by another.
        ClientSocket.Instance = null;
        PacketManager.Instance = null;
        _manager = new GameObject("PacketManager").AddComponent<PacketManager>();
        _socket = new GameObject("ClientSocket").AddComponent<ClientSocket>();

        // Port 0 lets the system pick a free port. The listener is stopped once the single
        // connection is accepted, because no other connection is needed.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        sock.Connect(listener.LocalEndpoint);
        _peer = listener.AcceptSocket();
        listener.Stop();
        // With the connected socket and the connected flag set, ClientSocket reads and writes on
        // the client end without connecting itself.
        Set("sock", sock);
        Set("_bConnect", true);

        // Both handlers append to the same list, so its order is the order in which PacketManager
        // dispatched the packets.
        _manager.AddPacket(PacketType.Kick, _received.Add);
        _manager.AddPacket(PacketType.Login, _received.Add);
    }

    public void Dispose()
    {
        _socket.Shutdown();
        _peer.Close();
        ClientSocket.Instance = null;
        PacketManager.Instance = null;
    }

    void Set(string field, object value)
    {
        // GetField returns null for a wrong name, so a misspelt field fails here with a
        // NullReferenceException rather than silently doing nothing.
        typeof(ClientSocket).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_socket, value);
    }

    object Get(string field)
    {
        return typeof(ClientSocket).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_socket);
    }

    static void Call(object target, string method)
    {
        // Only non-public instance methods are found, so RecvPacket and Update must stay
        // non-public or this lookup returns null.
        target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, null);
    }

    static CPacket Packet<T>(T body, PacketType type, int sequence)
    {
        CPacket packet = new CPacket();
        packet.AddBsonPacket(body, type);
        packet.SetSequenceNumber(sequence);
        return packet;
    }

    /// <summary>
    /// Only the first Size bytes of each packet's buffer are taken, so the result is exactly the
    /// frames as they go on the wire, back to back.
    /// </summary>
    static byte[] Bytes(params CPacket[] packets)
    {
        List<byte> bytes = new List<byte>();
        foreach (CPacket packet in packets)
            bytes.AddRange(new ArraySegment<byte>(packet.GetBuffer(), 0, packet.Size));
        return bytes.ToArray();
    }

    /// <summary>Sends bytes from the peer, lets ClientSocket read them, then dispatches.</summary>
    void Deliver(byte[] bytes)
    {
        _peer.Send(bytes);
        Socket sock = (Socket)Get("sock");
        // Waits up to two seconds until every sent byte is readable, so one RecvPacket call sees
        // the whole delivery. The result of SpinUntil is ignored, so on timeout the assertions
        // that follow fail instead.
        SpinWait.SpinUntil(() => sock.Available >= bytes.Length, 2000);
        Call(_socket, "RecvPacket");
        Call(_manager, "Update");
    }

    /// <summary>Reads what ClientSocket sent to the peer.</summary>
    byte[] PeerReceive()
    {
        SpinWait.SpinUntil(() => _peer.Available > 0, 2000);
        // The short pause after the first bytes arrive gives the rest of a send time to land, so a
        // single Receive takes it all.
        Thread.Sleep(50);
        byte[] buffer = new byte[_peer.Available];
        _peer.Receive(buffer);
        return buffer;
    }

    [Fact]
    public void Frames_AreReadWhole_WhetherSplitOrJoined_AndABadLengthDropsTheConnection()
    {
        // Two frames in one send, with sequence numbers 0 and 4, must come out as two separate
        // packets in order.
        byte[] joined = Bytes(Packet(new S2C_Kick { result = 2 }, PacketType.Kick, 0),
                              Packet(new S2C_Login { result = 1, userID = "u1" }, PacketType.Login, 4));
        Deliver(joined);
        Assert.Equal(2, _received.Count);
        Assert.Equal(2, _received[0].GetBsonPacket<S2C_Kick>().result);
        Assert.Equal("u1", _received[1].GetBsonPacket<S2C_Login>().userID);

        byte[] frame = Bytes(Packet(new S2C_Kick { result = 1 }, PacketType.Kick, 0));
        // The first 3 bytes and then 7 more leave the frame incomplete, so nothing is dispatched
        // and the count stays at 2 until the remainder arrives.
        Deliver(frame[..3]);
        Deliver(frame[3..10]);
        Assert.Equal(2, _received.Count);
        Deliver(frame[10..]);
        Assert.Equal(3, _received.Count);
        Assert.Equal(1, _received[2].GetBsonPacket<S2C_Kick>().result);

        // The four bytes of -8 are read as a negative length, which closes the connection: sock
        // becomes null and the network-exception flag is set.
        Deliver(BitConverter.GetBytes(-8));
        Assert.Null(Get("sock"));
        Assert.True((bool)Get("_isNetworkException"));
    }

    [Fact]
    public void Bson_KeepsTypeSequenceAndEveryFieldIncludingDictionaries()
    {
        C2S_AdvClear clear = new C2S_AdvClear
        {
            is_clear = true,
            getGold = 120,
            guild_id = "g1",
            killMonsterDic = new Dictionary<int, int> { { 3, 4 }, { 10, 1 } },
            portion_uids = new[] { 5, 6 },
        };
        CPacket sent = Packet(clear, PacketType.Adv_Clear, 9);
        CPacket read = new CPacket();
        // The sent bytes are loaded into a fresh packet, as a receiver would, so type, sequence
        // number 9 and body are all read back from the wire form.
        read.SetBuffer(sent.GetBuffer(), 0, sent.Size);

        Assert.Equal(PacketType.Adv_Clear, read.getType());
        Assert.Equal(9, read.GetSequenceNumber());
        C2S_AdvClear back = read.GetBsonPacket<C2S_AdvClear>();
        Assert.True(back.is_clear);
        Assert.Equal(120, back.getGold);
        Assert.Equal("g1", back.guild_id);
        Assert.Equal(clear.killMonsterDic, back.killMonsterDic);
        Assert.Equal(clear.portion_uids, back.portion_uids);

        // An array of dictionaries with int keys checks that nested maps survive the BSON round
        // trip.
        S2C_LoginNotice notice = new S2C_LoginNotice { isActive = true, img_url = new[] { new Dictionary<int, string> { { 82, "a.png" } } } };
        CPacket noticePacket = Packet(notice, PacketType.LoginNotice, 0);
        Assert.Equal("a.png", noticePacket.GetBsonPacket<S2C_LoginNotice>().img_url[0][82]);
    }

    [Fact]
    public void WaitQueue_SendsOneRequestAtATime_MatchesItsReply_AndShutdownDropsTheRest()
    {
        // Two requests are queued; only the first is written to the peer, while both stay in the
        // wait queue until replies come.
        CPacket first = new CPacket();
        first.AddBsonPacket(new C2S_Login { uid = "first" }, PacketType.Login);
        _socket.SendPacketWaitRequest(first);
        CPacket second = new CPacket();
        second.AddBsonPacket(new C2S_Login { uid = "second" }, PacketType.Login);
        _socket.SendPacketWaitRequest(second);

        Assert.Equal(Bytes(first), PeerReceive());
        Assert.Equal(2, _manager._recvWaitPacketSeq.Count);

        // A reply carrying the first request's sequence number is dispatched, removes it from the
        // queue and releases the second request.
        Deliver(Bytes(Packet(new S2C_Login(), PacketType.Login, first.GetSequenceNumber())));
        Assert.Single(_received);
        Assert.Equal(Bytes(second), PeerReceive());
        Assert.Single(_manager._recvWaitPacketSeq);

        // Shutdown empties the wait queue even while a request is still unanswered.
        _socket.Shutdown();
        Assert.Empty(_manager._recvWaitPacketSeq);
    }
}
