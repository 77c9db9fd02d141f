/*
 * Keeps one TCP connection to a login server, drives the connect and login flow, and turns
 * received bytes into packets. Start waits for network and platform readiness, then registers the
 * Login, CDNInfo and Kick handlers with PacketManager. ConnectLoginServer opens the socket through
 * Connect, and OnConnect only sets flags because it may run off the main thread. Update acts on
 * those flags each frame: it sends the CDN-info or login request, reads framed packets in
 * RecvPacket, and shows the reconnect prompt. Coroutines add a connect timeout (CheckConnect), a
 * keep-alive ping (SendPing) and a countdown retry (WaitConnectPlunder).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using UnityEngine;

public class ClientSocket : MonoBehaviour
{
    /// <summary>
    /// Size of both byte buffers and the largest accepted packet; RecvPacket rejects any length
    /// prefix above this value.
    /// </summary>
    private const int MAX_PACKET_BUFFER_SIZE = 786420;
    /// <summary>
    /// CheckConnect compares this against a counter that grows by one per second, so it works as a
    /// timeout in whole seconds.
    /// </summary>
    private const float ConnectWaitTime  = 10f;

    /// <summary>
    /// Set by the first instance in Awake; later instances destroy their own GameObject, and
    /// OnDestroy clears this only when the live instance goes away.
    /// </summary>
    public static ClientSocket Instance;
    /// <summary>
    /// ConnectLoginServer uses the ordinal of every value except kStove as an index into
    /// _loginServerIP and _loginServerPort, so those arrays must follow this order.
    /// </summary>
    public enum ServerType
    {
        kQAServer,
        kDevServer,
        kHSPDevServer,
        kHSPRealServer,
        kAlphaServer,
        kTellaNorServer,
        kTestServer,
        kQATestServer,
        kQA2Server,
        kStove
    }
    /// <summary>
    /// For example, kAlphaServer has ordinal 4, so it connects to _loginServerIP[4] and
    /// _loginServerPort[4].
    /// </summary>
    public string[] _loginServerIP;
    public int[] _loginServerPort;

    Socket sock;
    /// <summary>
    /// Holds received bytes from index 0 up to _recvPos; complete packets are cut from the front
    /// and any partial remainder is moved back to index 0.
    /// </summary>
    private byte[] recvBuffer = new byte[MAX_PACKET_BUFFER_SIZE];
    /// <summary>
    /// Scratch space used only to shift the unread remainder of recvBuffer to its start.
    /// </summary>
    private byte[] tempBuffer = new byte[MAX_PACKET_BUFFER_SIZE];
    /// <summary>
    /// Running total of packets handed to PacketManager since the instance was created.
    /// </summary>
    public int count = 0;
    private int _recvPos = 0;

    private bool _bConnect = false;
    private bool _bConnecting = false;
    public bool IsConnect
    {
        get { return _bConnect; }
    }

    private IPEndPoint _currenEndPoint;
    private SocketAsyncEventArgs _socketAsyncEventArgs;

    public S2C_Login _loginResult;
    List<CPacket> _waitPacketList = new List<CPacket>();

    private int _packetSequenceNumber = 0;
    /// <summary>
    /// The getter increments before it returns, so after a reset to 0 the first request gets
    /// sequence number 1, the next 2, and so on.
    /// </summary>
    public int PacketSequenceNumber
    {
        get
        {
            return ++_packetSequenceNumber;
        }
        set
        {
            _packetSequenceNumber = value;
        }
    }
        
    public bool _IsLogin;

    private float _lastPingSendTime = 0;
    private float _pingInterval = 9f;
    /// <summary>
    /// Built once in Awake and resent unchanged by SendPing on every interval.
    /// </summary>
    private CPacket _pingPacket = new CPacket();

    private float _connectStartTime;
    private float saveTimeScale = 1f;

    private void Awake()
    {
        if (ClientSocket.Instance)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }
        ClientSocket.Instance = this;

        DontDestroyOnLoad(this.gameObject);

        // The ping packet is serialized here, once, so that each ping tick costs only a send.
        C2S_Ping packet = new C2S_Ping();
        _pingPacket.AddBsonPacket(packet, PacketType.Ping);
    }
    
    /// <summary>
    /// Each step waits for the one before it, in this order: internet reachable (with a message
    /// every 3 seconds), PlatformHelper present and started, packet handlers registered, LoginMain
    /// and ConnectUI ready, and finally listener setup.
    /// </summary>
    IEnumerator Start()
    {
        if (ClientSocket.Instance == null)
        {
            ClientSocket.Instance = this;
        }

        while (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (ConnectUI.Instance != null)
                ConnectUI.Instance.Show();
            MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("NetworkNotReachable"));
            yield return new WaitForSeconds(3f);
        }

        while (PlatformHelper.Instance == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        while (PlatformHelper.Instance.isStarted == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (MessageBoxUI.Instance && MessageBoxUI.Instance.gameObject.activeInHierarchy)
        {
            MessageBoxUI.Instance.Hide();
        }
        
        if (ConnectUI.Instance != null)
        {
            ConnectUI.Instance.Hide();
        }

        // Reachability is checked again after the platform wait, because the network can drop
        // while the earlier loops run.
        while(Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return new WaitForSeconds(0.5f);
        }

        // The handlers must be registered before any connection exists, so that the first Login,
        // CDNInfo or Kick reply has a receiver.
        PacketManager.Instance.AddPacket(PacketType.Login, Recv_S2C_Login);
        PacketManager.Instance.AddPacket(PacketType.CDNInfo, Recv_S2C_CDNInfo);
        PacketManager.Instance.AddPacket(PacketType.Kick, Recv_S2C_Kick);

        while (LoginMain.Instance == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        
        while (LoginMain.Instance._bStarted == false || ConnectUI.Instance == null)
        {
            yield return new WaitForSeconds(0.5f);
        }

        SetCrittercism();
        
        StoveGameListener mStoveGameListener = new StoveGameListener();
        StoveSDK.addListener(mStoveGameListener);

        StoveGameListener.Instance.StoveInit();
    }

    public void LoadedCdnConfig()
    {
        PacketManager.Start();
    }

    /// <summary>
    /// Shutdown comes first, so any old socket is closed and its pending requests stopped before
    /// the new connect starts.
    /// </summary>
    public void ConnectLoginServer()
    {
        Shutdown();

        if (PacketManager.Instance != null)
        {
            PacketManager.Instance.StopWaitPacket();
        }

        if (connectServer == ServerType.kStove)
        {
            Connect(StoveGameListener.Instance.server_ip, StoveGameListener.Instance.server_port);
        }
        else
        {
            Connect(_loginServerIP[(int)connectServer], _loginServerPort[(int)connectServer]);
        }

        ConnectUI.Instance.Show();
        
        _waitConnect = true;

        // A coroutine started by name can only be stopped by name, so the stop-then-start pair
        // keeps exactly one timeout watcher running.
        StopCoroutine("CheckConnect");
        StartCoroutine("CheckConnect");
    }

    public void ConnectGameServer()
    {
        Debug.Log("coonect try gamse server");
    }

    bool _bPause = false;
    public ServerType connectServer;
    /// <summary>
    /// When the app resumes, a pending reconnect is started again and the ping and countdown
    /// coroutines restart, since they may have lapsed while paused.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        _bPause = pauseStatus;
        if (pauseStatus == false)
        {
            if (isReconnect)
            {
                StopCoroutine("CheckConnect");
                ReConnect();
            }
            StopCoroutine("SendPing");
            StartCoroutine("SendPing");
            StopCoroutine("WaitConnectPlunder");
            StartCoroutine("WaitConnectPlunder");
        }
    }

    public bool _isTellanor = false;
    public bool _isStoveQa = false;

    /// <summary>
    /// Resets the connection flags, replaces the socket and the event args, resolves the endpoint
    /// and starts a non-blocking connect.
    /// </summary>
    void Connect(string ip , int port)
    {
        Debug.LogError("Try Connect Server : " + ip + " " + port);
        _IsLogin = false;
        _bConnect = false;
        _bConnecting = true;

        if (sock != null)
        {
            sock.Close();
            sock = null;
            sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        }
        else
        {
            sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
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
                _socketAsyncEventArgs = new SocketAsyncEventArgs();
                // A fresh SocketAsyncEventArgs per attempt keeps handlers from an earlier connect
                // from being attached twice.
                _socketAsyncEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(OnConnect);
            }


            if (connectServer == ServerType.kStove)
            {
                // For kStove the address is resolved through DNS and the first result is used. The
                // other server types must supply a literal IP, because IPAddress.Parse does not
                // resolve host names.
                IPAddress[] addresses = Dns.GetHostAddresses(ip);
                if (addresses != null && addresses[0] != null)
                {
                    // The endpoint object is created once and then updated in place on later
                    // connects.
                    if (_currenEndPoint == null)
                    {
                        _currenEndPoint = new IPEndPoint(addresses[0], port);
                    }
                    else
                    {
                        _currenEndPoint.Address = addresses[0];
                        _currenEndPoint.Port = port;
                    }
                }
            }
            else
            {
                if (_currenEndPoint == null)
                {
                    _currenEndPoint = new IPEndPoint(IPAddress.Parse(ip), port);
                }
                else
                {
                    _currenEndPoint.Address = IPAddress.Parse(ip);
                    _currenEndPoint.Port = port;
                }
            }

            // The result arrives in OnConnect, also when the connect completed at once (no event
            // then). A connect that never completes is caught only by the timeout in CheckConnect.
            _socketAsyncEventArgs.RemoteEndPoint = _currenEndPoint;
            if (!sock.ConnectAsync(_socketAsyncEventArgs))
                OnConnect(sock, _socketAsyncEventArgs);
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox("인터넷 연결을 할 수 없습니다.\n와이파이나 데이터통신 연결 후 게임을 다시 실행해주세요.",Main.Instance.gameObject,"OnExitGame");
        }
    }

    /// <summary>
    /// Can run on a socket completion thread, so the success path only sets flags, and Update does
    /// the UI work on the next frame.
    /// </summary>
    void OnConnect(object sender, SocketAsyncEventArgs e)
    {
        // Tells Update to hide the connecting UI, whatever the outcome.
        _bOnConnect = true;

        switch (e.LastOperation)
        {
            case SocketAsyncOperation.Connect:
                {
                    SocketError connSE = e.SocketError;
                    if (connSE == SocketError.Success)
                    {
                        Debug.LogError("OnConnect Success");
                        _bConnect = true;
                        _bConnecting = false;
                    }
                    else
                    {
                        Debug.LogError("OnConnect Error : " + e.SocketError);
                        Shutdown();

                        // Update shows the same prompt on the main thread.
                        _isNetworkException = true;
                    }

                    break;
                }
            case SocketAsyncOperation.Disconnect:
                {
                    Shutdown();

                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("NetworkNotReachable"), gameObject, "InternetCheck", "확인");
                    }
                    else
                    {
                        ExitMessageBoxUI.Instance.PushMessageBox("서버와의 연결이 해제되었습니다. 다시 연결 하시겠습니까", gameObject, "ReConnect", "확인");
                    }
                }
                break;
            default:
                {
                    Shutdown();
                    _isNetworkException = true;
                }
                break;
        }
    }

    /// <summary>
    /// Registered as the button target for the no-network prompt; it restarts the polling loop in
    /// CheckInternet.
    /// </summary>
    private void InternetCheck()
    {
        StopCoroutine("CheckInternet");
        StartCoroutine("CheckInternet");
    }
    /// <summary>
    /// Repeats the no-network message every 3 seconds until the device reports reachability, then
    /// reconnects.
    /// </summary>
    IEnumerator CheckInternet()
    {
        while (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (ConnectUI.Instance != null)
                ConnectUI.Instance.Show();
            MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("NetworkNotReachable"));
            yield return new WaitForSeconds(3f);
        }

        ReConnect();
    }

    public void OnDisconnect()
    {
        Debug.Log("OnDisconnect");
        _IsLogin = false;
        _bConnect = false;
        _bConnecting = false;
        _bConnecting = true;
    }

    public bool logout = false;
    /// <summary>
    /// Runs on the main thread and handles, in order, a pending logout, connect-completion flags,
    /// the first request after connecting, receiving, and deferred network errors.
    /// </summary>
    void Update()
    {
        // The logout is applied here and not inside Logout, so the key deletion and restart happen
        // on the main thread at a frame boundary.
        if (logout)
        {
            logout = false;
            PopStoreAOSTableData[] eventData = Table<PopStoreAOSTableData>.DataList;
            if (eventData != null)
            {
                for (int i = 0; i < eventData.Length; i++)
                {
                    // For an event ID of 7 the keys removed are Event_Package_7 and
                    // Event_Package_Time_7.
                    string key = string.Format("{0}{1}", "Event_Package_", eventData[i].ID);
                    if (PlayerPrefs.HasKey(key))
                    {
                        PlayerPrefs.DeleteKey(key);
                    }
                    key = string.Format("{0}{1}", "Event_Package_Time_", eventData[i].ID);
                    if (PlayerPrefs.HasKey(key))
                    {
                        PlayerPrefs.DeleteKey(key);
                    }
                }
            }

            // Clearing the stored key stops the next start from logging in again with the old
            // account.
            PlayerPrefs.SetString("KakaoKey", string.Empty);
            PlayerPrefs.Save();

            PlatformHelper.Instance.ReStartGame();
            return;
        }

        if (_bOnConnect)
        {
            if (ConnectUI.Instance)
            {
                ConnectUI.Instance.Hide();
            }
            _bOnConnect = false;
        }

        
        // The first frame after a connect while _waitConnect is set sends one request chosen by
        // LoginMain's state, then clears _waitConnect so the request is not repeated.
        if(_waitConnect && _bConnect)
        {
            if (ConnectUI.Instance)
            {
                ConnectUI.Instance.Hide();
            }

            _waitConnect = false;
            if (LoginMain.Instance != null && LoginMain.Instance._state == LoginMain.LoginState.kCDNInfoWait)
            {
                if (connectServer != ServerType.kStove)
                {
                    CPacket packet = new CPacket();
                    C2S_CDNInfo mcdnInfo = new C2S_CDNInfo();
                    mcdnInfo.version = "1.0.0";
                    // Removing the dots turns "1.0.0" into "100" before it is sent.
                    mcdnInfo.version = mcdnInfo.version.Replace(".", string.Empty);
                    mcdnInfo.os = "AOS";
                    Debug.LogError("CdnInfo Send : " + mcdnInfo.os + " " + mcdnInfo.version);
                    packet.AddBsonPacket(mcdnInfo, PacketType.CDNInfo);
                    Instance.SendPacketWaitRequest(packet);
                }
                return;
            }
            else if (LoginMain.Instance != null && LoginMain.Instance._state == LoginMain.LoginState.kWaitLoginServerConnect)
            {
                // A positive member_no is sent as the login uid; otherwise, while LoginMain
                // exists, _waitConnect is set again so this check runs once more next frame.
                long MemberNo = StoveGameListener.Instance.LoginInfoData.member_no;

                if(MemberNo <= 0)
                {
                    if (LoginMain.Instance == null)
                    {
                        string kakaoKey = string.Empty;
                        if (string.IsNullOrEmpty(loginKakaoKey))
                        {
                            kakaoKey = PlayerPrefs.GetString("KakaoKey");
                        }
                        else
                        {
                            kakaoKey = loginKakaoKey;
                        }

                        if (kakaoKey.Length > 0)
                        {
                            SendLogin(kakaoKey);
                        }
                    }
                    else
                    {
                        _waitConnect = true;
                    }
                }
                else
                {
                    string userID = MemberNo.ToString();
                    Debug.LogError("SEND LOGIN: " + userID);
                    SendLogin(userID);
                }
            }
        }

        // Receiving is polled from Update and is not callback-driven, so packets are parsed and
        // pushed on the main thread.
        if (_bConnect)
        {
            RecvPacket();
        }

        // Errors raised on socket threads (OnConnect, SendComplete) or in SendPacket set this
        // flag. The prompt is shown here so the UI is only touched from Update.
        if(_isNetworkException)
        {
            _isNetworkException = false;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("NetworkNotReachable"), gameObject, "InternetCheck", "확인");
            }
            else
            {
                ExitMessageBoxUI.Instance.PushMessageBox("서버와의 연결이 해제되었습니다. 다시 연결 하시겠습니까", gameObject, "ReConnect", "확인");
            }
        }
    }

    #region Stove
    private bool isReconnect = false;
    /// <summary>
    /// Marks the attempt as a reconnect, so CheckConnect sends the login again once the socket is
    /// up.
    /// </summary>
    public void ReConnect()
    {
        isReconnect = true;
        ConnectLoginServer();
    }
    
    /// <summary>
    /// Waits until no exit prompt is open, then polls once a second. With ConnectWaitTime 10 it
    /// gives up when the counter reaches 11, about 11 seconds, and offers ReConnect.
    /// </summary>
    IEnumerator CheckConnect()
    {
        while (ExitMessageBoxUI.Instance != null && ExitMessageBoxUI.Instance.gameObject.activeSelf == true)
        {
            yield return new WaitForSeconds(0.1f);
        }

        int connectWaitCount = 0;
        // The loop also ends when _waitConnect is cleared, which Update does as soon as it sees
        // _bConnect.
        while (_waitConnect == true && _bConnect == false)
        {
            connectWaitCount++;
            if (connectWaitCount > (int)ConnectWaitTime)
            {
                if (ConnectUI.Instance != null)
                    ConnectUI.Instance.Hide();

                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("NetworkNotReachable"), gameObject, "ReConnect", "확인");
                }
                else
                {
                    ExitMessageBoxUI.Instance.PushMessageBox("서버와의 연결이 해제되었습니다. 다시 연결 하시겠습니까", gameObject, "ReConnect", "확인");
                }
                yield break;
            }
            yield return new WaitForSeconds(1);
        }

        // After a reconnect, a known member_no is sent as the login directly; without one, the
        // platform login runs again.
        if (isReconnect)
        {
            if (ConnectUI.Instance != null)
                ConnectUI.Instance.Hide();
            isReconnect = false;

            long MemberNo = StoveGameListener.Instance.LoginInfoData.member_no;
            if(MemberNo > 0)
            {
                string userID = MemberNo.ToString();
                Debug.LogError("SEND LOGIN: " + userID);
                SendLogin(userID);
            }
            else
            {
                StoveGameListener.Instance.StoveLogin();
            }
        }

        if (ConnectUI.Instance)
        {
            ConnectUI.Instance.Hide();
        }
    }

    void OnDestroy()
    {
        if (ClientSocket.Instance == this)
        {
            ClientSocket.Instance = null;
        }
    }

    void ReStartGame()
    {
        PlatformHelper.Instance.ReStartGame();
    }

    string loginKakaoKey = string.Empty;
    /// <summary>
    /// An empty key is ignored. A non-empty one is kept in loginKakaoKey, which SaveLoginID later
    /// writes to PlayerPrefs after a successful login.
    /// </summary>
    public void SendLogin(string kakaoKey)
    {
        if (kakaoKey.Length > 0)
        {
            loginKakaoKey = kakaoKey;

            CPacket packet = new CPacket();
            C2S_Login login = new C2S_Login();

            login.uid = kakaoKey;
            login.country = (int)CountryManager.GetCountry();
            login.os = "AOS";
            // The uid, country, OS and the access token from the platform listener all go into the
            // same login request.
            login.game_access_token = StoveGameListener.Instance.LoginInfoData.game_access_token;
            
            packet.AddBsonPacket(login, PacketType.Login);
            // Goes through the request queue rather than SendPacket, so the login carries a
            // sequence number and is tracked until its reply arrives.
            Instance.SendPacketWaitRequest(packet);
            ConnectUI.Instance.Show();
        }
    }

    public void SendLoginInfo()
    {
        _IsLogin = true;

        if (UserInfo.Instance != null)
        {
            UserInfo.Instance.SendUserInfo();
        }
    }

    /// <summary>
    /// Only sets the flag; the work happens in the next Update.
    /// </summary>
    public void Logout()
    {
        logout = true;
    }    

    public void SaveLoginID()
    {
        PlayerPrefs.SetString("KakaoKey", loginKakaoKey);
        PlayerPrefs.Save();
    }

    void Recv_S2C_Kick(CPacket packet)
    {
        // Result codes 0, 1 and 2 each pick a different message key, and all three route to
        // OnExitGame. Any other code is ignored.
        S2C_Kick kick = packet.GetBsonPacket<S2C_Kick>();

        if (kick != null)
        {
            switch (kick.result)
            {
                case 0:
                    ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("UserKick"),Main.Instance.gameObject,"OnExitGame");
                    break;
                case 1:
                    ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("UserKick1"), Main.Instance.gameObject, "OnExitGame");
                    break;
                case 2:
                    ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("ServerCheck"), Main.Instance.gameObject, "OnExitGame");
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the login state from the result code. Both success and the missing-nickname case mark
    /// the session logged in, save the key and start pinging.
    /// </summary>
    public void Recv_S2C_Login(CPacket packet)
    {
        ConnectUI.Instance.Hide();
        _loginResult = packet.GetBsonPacket<S2C_Login>();

        if (ExitMessageBoxUI.Instance != null)
        {
            ExitMessageBoxUI.Instance.Hide();
        }

        Debug.LogError("[Recv_S2C_Login] result : "+((LoginResult)_loginResult.result).ToString() + "reward : " + _loginResult.reward);

        switch ((LoginResult)_loginResult.result)
        {

            case LoginResult.kLoginSuccess:
                _IsLogin = true;
                SaveLoginID();
                SendLoginInfo();

                // The server's nickname_no is copied into the platform login data before
                // StoveSetCharacter is called.
                StoveGameListener.Instance.LoginInfoData.character_no = _loginResult.nickname_no;
                StoveGameListener.Instance.StoveSetCharacter();

                if (ChattingUI.Instance != null)
                    ChattingUI.Instance.FirstChannelJoin();

                StopCoroutine("SendPing");
                StartCoroutine("SendPing");
                break;
            case LoginResult.kEmptyNickname:
                _IsLogin = true;
                StopCoroutine("SendPing");
                StartCoroutine("SendPing");
                SaveLoginID();

                if (LoginUI.Instance)
                {
                    LoginUI.Instance.Hide();
                }

                if (MakeNicknameUI.Instance)
                {
                    MakeNicknameUI.Instance.Show();
                }
                break;
            // Starts the countdown in WaitConnectPlunder, which reconnects when the wait ends.
            case LoginResult.kWaitConnectPlunder:
                {
                    StopCoroutine("WaitConnectPlunder");
                    StartCoroutine("WaitConnectPlunder");
                }
                break;
            case LoginResult.kLimitedBlock:
                {
                    MessageBoxUI.Instance.PushMessageBox(string.Format(InGameSystemMessage.GetPropertyFromLanguage("LoginResult.kLimitedBlock"), GameUtil.GetTimeString(_loginResult.block_unlock_time)), Main.Instance.gameObject, "OnExitGame");
                }
                break;
            case LoginResult.kUnLimitedBlock:
                {
                     MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("LoginResult.kUnLimitedBlock"), Main.Instance.gameObject, "OnExitGame");
                }
                break;
            case LoginResult.kMismatchStoveToken:
                {
                    MessageBoxUI.Instance.PushMessageBox("스토브 미인증 계정으로 종료 합니다.", Main.Instance.gameObject, "OnExitGame");
                }
                break;
            case LoginResult.kUnregist:
                {
                    StoveGameListener.Instance.StoveUnregister();
                }
                break;
            case LoginResult.kAlreadyFail:
                {
                    MessageBoxUI.Instance.PushMessageBox("이미 탈퇴한 유저 입니다.\n게임을 재시작 합니다.", gameObject, "StoveLogou");
                }
                break;
            default:
                {
                    // Codes from 10000 up to 99999 restart the platform login; for example, 10500
                    // retries the login, while 5 shows "Error. Code : 5".
                    if (_loginResult.result >= 10000 && _loginResult.result < 100000)
                    {
                        StoveGameListener.Instance.StoveLogin();
                    }
                    else
                    {
                        MessageBoxUI.Instance.PushMessageBox(string.Format("Error. Code : {0}", _loginResult.result));
                    }
                }
                break;


        }
    }

    void StoveLogou()
    {
        StoveGameListener.Instance.StoveLogout();
    }

    /// <summary>
    /// Counts unlock_time_seconds down once per second and shows the remaining time. It reconnects
    /// either after 11 ticks or when the countdown ends without a login. For example, 30 seconds
    /// reconnects after the 11th tick with 19 still left, and 5 reconnects after 5 ticks.
    /// </summary>
    IEnumerator WaitConnectPlunder()
    {
        int count = 0;
        StopCoroutine(SendPing());
        StartCoroutine(SendPing());
        while (_loginResult != null && _loginResult.unlock_time_seconds > 0)
        {
            count++;
            _loginResult.unlock_time_seconds--;

            MessageBoxUI.Instance.PushMessageBoxOffButton(string.Format(InGameMessageTable.GetPropertyFromLanguage("unlock_time_seconds"), GameUtil.GetTimeString(_loginResult.unlock_time_seconds)));
            if (count > 10)
            {
                MessageBoxUI.Instance.Hide();
                Shutdown();
                _waitConnect = true;
                ConnectLoginServer();
                yield break;
            }
            yield return new WaitForSeconds(1f);
        }

        if (_loginResult != null && _IsLogin == false)
        {
            MessageBoxUI.Instance.Hide();
            Shutdown();
            _waitConnect = true;
            ConnectLoginServer();
        }
    }

    #endregion / Stove

    /// <summary>
    /// Sends asynchronously, and SendComplete finishes the send. When no socket exists, nothing is
    /// sent and no error is raised.
    /// </summary>
    public void SendPacket(CPacket pack)
    {
        if (sock != null)
        {
            try
            {
                Debug.LogError("SendPacket:"+pack.getType() + " size : " + pack.Size);
                // A synchronous exception closes the connection and defers the prompt to Update
                // through _isNetworkException.
                IAsyncResult ir = sock.BeginSend(pack.GetBuffer(), 0, pack.Size, SocketFlags.None, SendComplete, null);
            }
            catch (Exception Ex)
            {
                Shutdown();
                Debug.LogError("Exception : " + Ex.Message);
                _isNetworkException = true;
            }
        }
    }

    /// <summary>
    /// Gives the packet the next sequence number and hands it to PacketManager's wait list; this
    /// method does not write to the socket itself.
    /// </summary>
    public void SendPacketWaitRequest(CPacket pack)
    {
        Debug.LogError("SendPacketWaitRequest:" + pack.getType());
        pack.SetSequenceNumber(ClientSocket.Instance.PacketSequenceNumber);
        PacketManager.Instance.AddRecvWaitPacket(pack);
    }

    void OnApplicationQuit()
    {
        Shutdown();
    }

    /// <summary>
    /// Runs as the BeginSend callback, possibly after Shutdown has already cleared sock, which is
    /// why the null check returns early.
    /// </summary>
    private void SendComplete(IAsyncResult ar)
    {

        try
        {
            if (sock == null)
            {
                return;
            }

            int nBytes = sock.EndSend(ar); //완료 처리
            Debug.LogError("SendCompleat ");
        }
        catch (Exception e)
        {
            Debug.LogError("Send Exception: " + e.Message);
            Shutdown();
            _isNetworkException = true;
        }
    }

    /// <summary>
    /// StopWaitPacket always runs; the socket is closed and OnDisconnect is called only when a
    /// socket exists, so a second call does nothing more.
    /// </summary>
    public void Shutdown()
    {
        PacketManager.Instance.StopWaitPacket();

        Debug.LogError("ShutDown");
        if (sock != null)
        {
            sock.Close();
            sock = null;

            OnDisconnect();
        }
    }

    /// <summary>
    /// Each frame it appends the available bytes, then cuts out every complete packet. Each packet
    /// starts with a 4-byte Int32 length (machine byte order) that counts the header too.
    /// </summary>
    private void RecvPacket()
    {
        if (_bConnect == false)    // 로그인서버 연결하기전에는 return한다.
            return;

        // Receive is called only when Available reports queued bytes, so the read returns without
        // waiting on the network.
        if (sock != null && sock.Connected == true && sock.Available > 0)
        {
            // Reads at most the free space after _recvPos, so the buffer is never overrun.
            int recvWillByte = MAX_PACKET_BUFFER_SIZE - _recvPos;
            int nRecvBytes = 0;

            
            nRecvBytes = sock.Receive(recvBuffer, _recvPos, recvWillByte, SocketFlags.None);
            if (nRecvBytes > 0)
            {
                _recvPos += nRecvBytes;
                Debug.Log("Recv Szie = " + nRecvBytes);
            }
            else
            {
                Debug.LogError("disconnect");
            }

            if (nRecvBytes > 0)
            {
                int movePos = 0;
                int packetSize = 0;
                if (_recvPos >= sizeof(int))
                {
                    packetSize = System.BitConverter.ToInt32(recvBuffer, 0);
                }

                // For example, with 30 bytes buffered and a first length of 20, one packet is
                // pushed and movePos becomes 20. The next length is read from the 10 bytes left;
                // if it is 16, the loop stops and those 10 bytes wait for more data.
                while (packetSize > 0 && packetSize <= MAX_PACKET_BUFFER_SIZE && _recvPos >= movePos + packetSize && nRecvBytes > 0)
                {
                    CPacket packet = new CPacket();
                    packet.SetBuffer(recvBuffer, movePos, packetSize);

                    PacketManager.Instance.PushPacket(packet);
                    

                    movePos += packetSize;
                    ++count;
                    // A new length is read only when at least 4 bytes remain; otherwise packetSize
                    // becomes 0 to mark a packet that is still incomplete.
                    if (_recvPos - movePos >= sizeof(int))
                    {
                        packetSize = System.BitConverter.ToInt32(recvBuffer, movePos);
                    }
                    else
                    {
                        packetSize = 0;
                    }
                }

                // A negative or oversized length, or a zero length with a full header present,
                // means the stream framing is lost. The buffer is dropped and the connection
                // closed, because later bytes cannot be aligned again.
                if (packetSize < 0 || packetSize > MAX_PACKET_BUFFER_SIZE || (packetSize == 0 && _recvPos - movePos >= sizeof(int)))
                {
                    Debug.LogError("Invalid packet size : " + packetSize);
                    _recvPos = 0;
                    System.Array.Clear(recvBuffer, 0, MAX_PACKET_BUFFER_SIZE);
                    Shutdown();
                    _isNetworkException = true;
                    return;
                }

                // After this line, _recvPos counts only the unconsumed tail bytes.
                _recvPos -= movePos;

                if(_recvPos > 0)
				{
                    // The tail is copied out to tempBuffer and back, so the partial packet starts
                    // at index 0, where the next call reads its length.
                    System.Array.Clear(tempBuffer, 0, MAX_PACKET_BUFFER_SIZE);
					System.Array.Copy(recvBuffer, movePos, tempBuffer, 0, _recvPos);
					System.Array.Copy(tempBuffer, 0, recvBuffer, 0, _recvPos);
                    System.Array.Clear(recvBuffer, _recvPos, MAX_PACKET_BUFFER_SIZE - _recvPos);
				}
				else
				{
                    System.Array.Clear(recvBuffer, 0, MAX_PACKET_BUFFER_SIZE);
					packetSize = 0;
				}
            }
        }


    }

    /// <summary>
    /// Sends the prebuilt ping every 9 seconds while logged in, skipping sends but still waiting
    /// while paused. The loop ends once _IsLogin becomes false.
    /// </summary>
    IEnumerator SendPing()
    {
        while (_IsLogin == true )
        {
            if (_bPause == false)
            {
                SendPacket(_pingPacket);
            }
            yield return new WaitForSeconds(_pingInterval);
        }

        yield break;
    }

    /// <summary>
    /// Tests bit scenarioStep of the tutorial mask; for example, mask 5 (binary 101) gives true for
    /// step 2 and false for step 1. With no login result it returns false.
    /// </summary>
    public bool IsClearTutorialStep(int scenarioStep)
    {
        if (_loginResult != null)
        {
            return ((_loginResult.tutorial >> scenarioStep) & 1L) == 1L ? true : false;
        }

        return false;
    }

    public void Send_TutorialUI(int scenarioStep)
    {
        CPacket pack = new CPacket();
        C2S_Tutorial login = new C2S_Tutorial();
        login.scenarioStep = scenarioStep;
        pack.AddBsonPacket(login, PacketType.Tutorial);
        Instance.SendPacketWaitRequest(pack);
    }

    /// <summary>
    /// Written by OnConnect and read and cleared by Update, which hides the connecting UI.
    /// </summary>
    bool _bOnConnect = false;
    /// <summary>
    /// Set when a connect starts and cleared by Update once connected. It makes Update send exactly
    /// one request per connect.
    /// </summary>
    bool _waitConnect = false;
    /// <summary>
    /// Set by socket errors on any thread and cleared by Update, which shows the reconnect or
    /// no-network prompt.
    /// </summary>
    bool _isNetworkException = false;
    public S2C_CDNInfo _cdnInfo;

    /// <summary>
    /// The CDN-info reply ends this connection: Shutdown closes the socket before LoginMain
    /// continues with the stored _cdnInfo.
    /// </summary>
    void Recv_S2C_CDNInfo(CPacket packet)
    {
        _cdnInfo = packet.GetBsonPacket<S2C_CDNInfo>();

        Shutdown();
        _bConnecting = false;

        if (LoginMain.Instance != null)
        {
            LoginMain.Instance.OnCDNInfo();
        }
    }

    /// <summary>
    /// Setting both flags makes the next Update run the wait-connect branch as if a connect had
    /// just finished.
    /// </summary>
    public void OnWaitConnectTrue()
    {
        _waitConnect = true;
        _bConnect = true;
    }

    public void SetCrittercism()
    {
    }
}
