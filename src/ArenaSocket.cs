/*
 * Keeps one TCP connection to a battle server open across scene loads and turns its byte stream
 * into packets for PacketManager. ConnectArenaServer starts a non-blocking connect. OnConnect
 * records the result in _bConnect and _bConnecting, and Update reads these flags every frame on
 * the main thread. After a connect it was waiting for, Update sends the battle-ready request once;
 * while connected, it calls RecvPacket to read and split packets. Every failure path runs
 * Shutdown, which leaves _bConnect false and _bConnecting true, and Update reports that pair as a
 * lost connection with a message box whose callback is GoPvpArenaReady.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;

public class ArenaSocket : MonoBehaviour
{
    /// <summary>
    /// Size of each buffer and the upper limit for a length prefix; a packet longer than this can
    /// never be completed in recvBuffer.
    /// </summary>
    private const int MAX_PACKET_BUFFER_SIZE = 65535;
    private Socket sock;
    private float timer = 0;
    private int counter = 0;
    /// <summary>
    /// Incremented once for each complete packet RecvPacket hands to PacketManager; never reset in
    /// this class.
    /// </summary>
    public int count = 0;

    /// <summary>
    /// Holds received bytes from index 0 up to _recvPos. Leftover bytes are moved back to the start
    /// after each parse, so the next packet always begins at offset 0.
    /// </summary>
    private byte[] recvBuffer = new byte[MAX_PACKET_BUFFER_SIZE];
    private byte[] curBuffer = new byte[MAX_PACKET_BUFFER_SIZE];
    private byte[] tempBuffer = new byte[MAX_PACKET_BUFFER_SIZE];

    /// <summary>
    /// Number of valid bytes in recvBuffer, which is also the offset where the next Receive writes.
    /// </summary>
    private int _recvPos = 0;

    public static ArenaSocket Instance;

    private bool _bConnect = false;
    private bool _bConnecting = false;
    private float _connectTryStartTime = 0;

    private float _pingInterval = 5f;
    private float _lastPingSendTime = 0f;

    private System.Net.IPEndPoint _currenEndPoint;
    private System.Net.Sockets.SocketAsyncEventArgs _socketAsyncEventArgs;
    private string _serverIP;
    private int _serverPort;

    private int _packetSequenceNumber = 0;
    /// <summary>
    /// The getter returns the current value and then increments it, so every read gives a new
    /// number: after setting 5, two reads give 5 and then 6.
    /// </summary>
    public int PacketSequenceNumber { get { return _packetSequenceNumber++; } set { _packetSequenceNumber = value; } }

    private List<CPacket> _waitPacketList = new List<CPacket>();
    /// <summary>
    /// Also set by Update after it shows the disconnect message, so that message appears only once
    /// per loss.
    /// </summary>
    private bool _waitConnect;

    /// <summary>
    /// Serialized once in Awake and resent unchanged by SendPing.
    /// </summary>
    private CPacket _pingPacket = new CPacket();

    void Awake()
    {

        // A second instance destroys its own GameObject, so only the first one survives scene
        // loads and owns the socket.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        C2S_Ping ping = new C2S_Ping();
        _pingPacket.AddBsonPacket(ping, PacketType.Ping);
    }

    void OnDestroy()
    {
        // Only the live instance clears the static reference, so destroying a duplicate in Awake
        // leaves the first one registered.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    IEnumerator Start()
    {
        // Registers this object again if Instance was cleared after Awake; the coroutine then ends
        // at once.
        if (Instance == null)
        {
            Instance = this;
        }

        yield break;
    }

    public void ConnectArenaServer(string ip, int port)
    {
        _serverIP = ip;
        _serverPort = port;
        // _waitConnect is set before Connect starts, so Update treats the completed connect as the
        // one it is waiting for and then sends the battle-ready request, and a connect that fails
        // at once clears it again.
        _waitConnect = true;
        Connect(ip, port);
        // Update hides this indicator once the connect succeeds, or in its disconnect branch if
        // the connect fails.
        ConnectUI.Instance.Show();
    }

    /// <summary>
    /// Each attempt uses a new socket and new SocketAsyncEventArgs with OnConnect as the Completed
    /// handler. IPAddress.Parse throws on a string that is not an IP address, and nothing here
    /// catches it.
    /// </summary>
    private void Connect(string ip, int port)
    {
        _connectTryStartTime = Time.realtimeSinceStartup;
        _bConnect = false;
        _bConnecting = true;
        if (sock != null)
        {
            sock.Close();
            sock = null;
            sock = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
                System.Net.Sockets.SocketType.Stream,
                 System.Net.Sockets.ProtocolType.Tcp);
        }
        else
        {
             sock = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
                System.Net.Sockets.SocketType.Stream,
                 System.Net.Sockets.ProtocolType.Tcp);
        }

        if (sock != null)
        {
            if (_socketAsyncEventArgs != null)
            {
                _socketAsyncEventArgs.Dispose();
                _socketAsyncEventArgs = null;
            }

            if (_socketAsyncEventArgs == null)
            {
                _socketAsyncEventArgs = new System.Net.Sockets.SocketAsyncEventArgs();
                _socketAsyncEventArgs.Completed += OnConnect;
            }

            // The endpoint object is created once and then updated in place on later attempts.
            if (_currenEndPoint == null)
            {
                _currenEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip), port);
            }
            else
            {
                _currenEndPoint.Address = System.Net.IPAddress.Parse(ip);
                _currenEndPoint.Port = port;
            }

            _socketAsyncEventArgs.RemoteEndPoint = _currenEndPoint;
            // ConnectAsync returns false when the connect finished synchronously, and Completed is
            // not raised in that case, so OnConnect is called directly.
            if (!sock.ConnectAsync(_socketAsyncEventArgs)) OnConnect(sock, _socketAsyncEventArgs);
        }
    }

    /// <summary>
    /// May run on a thread-pool thread. A successful connect only changes flags for Update to act
    /// on. A failed connect clears _waitConnect before Shutdown, so Update shows the disconnect
    /// message instead of sending the ready request.
    /// </summary>
    private void OnConnect(System.Object sender, System.Net.Sockets.SocketAsyncEventArgs e)
    {
        switch (e.LastOperation)
        {
            case SocketAsyncOperation.Connect:
                SocketError socketError = e.SocketError;
                if (socketError == SocketError.Success)
                {
                    _bConnect = true;
                    _bConnecting = false;
                }
                else
                {
                    _waitConnect = false;
                    Shutdown();
                }
                break;

            case SocketAsyncOperation.Disconnect:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TextPvpArenaDisConnect"), gameObject, "GoPvpArenaReady");
                Shutdown();
                break;

            default:
                Shutdown();
                break;
        }
    }

    /// <summary>
    /// Leaves _bConnect false and _bConnecting true. When _waitConnect is false, Update reads that
    /// pair as a dropped connection.
    /// </summary>
    public void OnDisconnect()
    {
        _bConnect = false;
        _bConnecting = false;
        _bConnecting = true;
    }
    
    void Update()
    {
        // Runs once for each connect that ConnectArenaServer started, because _waitConnect is
        // cleared here. The ready request goes out only if the manager exists and the battle has
        // not started, and the indicator is shown again while its reply is pending.
        if (_waitConnect && _bConnect)
        {
            ConnectUI.Instance.Hide();
            _waitConnect = false;
            if (PvpArenaManager.Instance && !PvpArenaManager.Instance._isPvpArenaStart)
            {
                ConnectUI.Instance.Show();
                PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Ready();
            }
        }

        // The else branch sets _waitConnect, which stops it from firing again on later frames
        // after a single loss.
        if (_bConnect)
        {
            RecvPacket();
        }
        else if(!_waitConnect && _bConnecting)
        {
            _waitConnect = true;
            ConnectUI.Instance.Hide();
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TextPvpArenaDisConnect"), gameObject, "GoPvpArenaReady");
        }
    }

    /// <summary>
    /// Named as the callback of the disconnect message boxes.
    /// </summary>
    private void GoPvpArenaReady()
    {
        // 접속에 실패하면 대신 준비화면으로 되돌아 가게 된다.
        if (PvpArenaResponUI.Instance.gameObject.activeSelf)
        {
            PvpArenaResponUI.Instance.gameObject.SetActive(false);
        }

        if (PvpArenaBattleUI.Instance != null)
        {
            PvpArenaBattleUI.Instance.GoLobby();
        }
    }
    private void ReConnect()
    {
        ConnectArenaServer(_serverIP, _serverPort);
    }

    /// <summary>
    /// Starts an asynchronous send of the packet's first Size bytes and returns without waiting.
    /// Without a socket nothing is sent, and an exception thrown by BeginSend closes the connection
    /// through Shutdown.
    /// </summary>
    public void SendPacket(CPacket pack)
    {
        if (sock != null)
        {
            try
            {
                Debug.Log("SendPacket:" + pack.getType());
                if (pack.getType() != PacketType.Pvp_Arena_Battle_ChangeTarget && pack.getType() != PacketType.Pvp_Arena_Battle_Move)
                {
                    Debug.Log("Send Start" + pack.Size);
                }

                IAsyncResult result = sock.BeginSend(pack.GetBuffer(), 0, pack.Size, SocketFlags.None, new AsyncCallback(SendComplete), null);
            }
            catch (System.Exception e)
            {
                Shutdown();
                
                Debug.Log("Exception : " + e.Message);
            }
        }
    }


    /// <summary>
    /// Does not write to the socket. It stamps the packet with the next number from ClientSocket's
    /// counter, not this class's, and queues it in PacketManager.
    /// </summary>
    public void SendPacketWaitRequest(CPacket pack)
    {
        pack.SetSequenceNumber(ClientSocket.Instance.PacketSequenceNumber);
        PacketManager.Instance.AddRecvWaitPacket(pack);
    }

    void OnApplicationQuit()
    {
        Shutdown();
    }

    private void SendComplete(System.IAsyncResult ar)
    {
        try
        {
            // Shutdown may already have cleared the socket before this callback runs; the result
            // is then dropped.
            if (sock == null)
            {
                return;
            }
            int nSentSize = sock.EndSend(ar);
        }
        catch (System.Exception e)
        {
            Debug.Log("Send Exception: " + e.Message);
            Shutdown();
        }
    }

    public void Shutdown()
    {
        if (sock != null)
        {
            sock.Close();
            sock = null;
        }

        OnDisconnect();
    }

    /// <summary>
    /// Unlike Shutdown, this clears every flag, so Update shows no disconnect message afterwards.
    /// </summary>
    public void CloseSocket()
    {
        if (sock != null)
        {
            sock.Close();
            sock = null;
        }

        _waitConnect = false;
        _bConnecting = false;
        _bConnect = false;
    }

    /// <summary>
    /// Reads what the socket has without blocking, then walks recvBuffer from offset 0. Each packet
    /// starts with a 4-byte length that counts the prefix itself, and each whole packet is copied
    /// into a new CPacket. Example: with 30 bytes buffered and prefixes 12 and 20, bytes 0 to 11
    /// are pushed; the second packet would need 32 bytes, so the 18 bytes from offset 12 move to
    /// the front and _recvPos becomes 18.
    /// </summary>
    private void RecvPacket()
    {
        if (!_bConnect)
        {
            return;
        }

        // Poll with a zero timeout returns at once. It is true when data is waiting or when the
        // peer has closed, and in the closed case Receive returns 0.
        if (sock != null && sock.Connected && (sock.Available > 0 || sock.Poll(0, SelectMode.SelectRead)))
        {
            int remainBuffSize = MAX_PACKET_BUFFER_SIZE - _recvPos;
            int recvedSize = 0;

            // Reads into the free space after the unparsed bytes; a closed or reset connection
            // reads 0 bytes. If a partial packet fills the whole buffer, the size passed is 0.
            try { recvedSize = sock.Receive(recvBuffer, _recvPos, remainBuffSize, SocketFlags.None); } catch (SocketException) { }
            // A caught SocketException also leaves recvedSize at 0 and ends here in Shutdown.
            if (recvedSize > 0)
            {
                _recvPos += recvedSize;
            }
            else
            {
                Debug.LogError("disconnect");
                Shutdown();
            }

            if (recvedSize > 0)
            {
                int curPos = 0;
                // Returns 0 while fewer than 4 bytes are buffered, which the loop treats as an
                // incomplete packet.
                int packetSize = ReadPacketSize(curPos);
                while (packetSize > 0 && _recvPos >= curPos + packetSize && recvedSize > 0)
                {
                    CPacket pool = new CPacket();
                    pool.SetBuffer(recvBuffer, curPos, packetSize);
                    PacketManager.Instance.PushPacket(pool);
                    curPos += packetSize;
                    count++;

                    if (curPos < _recvPos)
                    {
                        packetSize = ReadPacketSize(curPos);
                    }
                    else
                    {
                        packetSize = 0;
                    }
                }

                // A negative prefix, or one above the buffer size, always stops the loop and is
                // caught here. The stream can no longer be split, so all buffered bytes are
                // dropped and the connection is closed.
                if (packetSize < 0 || packetSize > MAX_PACKET_BUFFER_SIZE)
                {
                    Debug.LogError("invalid packet size : " + packetSize);
                    _recvPos = 0;
                    System.Array.Clear(recvBuffer, 0, MAX_PACKET_BUFFER_SIZE);
                    Shutdown();
                    return;
                }

                // What remains is the incomplete tail starting at curPos.
                _recvPos -= curPos;

                if (_recvPos > 0)
                {
                    System.Array.Clear(tempBuffer, 0, MAX_PACKET_BUFFER_SIZE);

                    // The tail is staged in tempBuffer and copied back to offset 0, so the next
                    // ReadPacketSize(0) finds its prefix; the bytes after it are zeroed.
                    System.Array.Copy(recvBuffer, curPos, tempBuffer, 0, _recvPos);

                    System.Array.Copy(tempBuffer, 0, recvBuffer, 0, _recvPos);
                    System.Array.Clear(recvBuffer, _recvPos, MAX_PACKET_BUFFER_SIZE - _recvPos);
                }
                else
                {
                    System.Array.Clear(recvBuffer, 0, MAX_PACKET_BUFFER_SIZE);
                    //Packet 판단하는 변수 초기화
                    packetSize = 0;
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 when fewer than 4 bytes follow pos. Otherwise it returns the raw Int32 in the
    /// machine's byte order, without any checks.
    /// </summary>
    private int ReadPacketSize(int pos)
    {
        if (_recvPos - pos < sizeof(int))
        {
            return 0;
        }

        return System.BitConverter.ToInt32(recvBuffer, pos);
    }

    /// <summary>
    /// Sends the prebuilt ping at once and then every 10 seconds for as long as _bConnect stays
    /// true.
    /// </summary>
    IEnumerator SendPing()
    {
        while (_bConnect)
        {
            SendPacket(_pingPacket);
            yield return new WaitForSeconds(10f);
        }

        yield break;

    }
}
