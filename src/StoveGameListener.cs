/*
 * Receives every SDK callback as one JSON string, dispatches on its api_id, and drives the login
 * start-up chain. StoveInit invokes INITIALIZE; its reply creates LoginInfo and requests
 * CONFIGINFO. The config reply stores the server address and a CDN value and calls LoginMain, and
 * a LOGIN reply fills LoginInfo and starts the CDN download. IsUpdate is cleared when a request
 * goes out and set again once its reply is handled. Push state, account removal, purchases and SDK
 * screens follow the same invoke-then-callback pattern, with ConnectUI shown while a push request
 * is pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoveGameListener : StoveSDK.IStoveSDKListener
{
    /// <summary>
    /// A GETPUSHINFO reply with a positive return code maps to kDeviceOff, and StoveSetPush will
    /// not change the setting from that state.
    /// </summary>
    public enum PushStateEnum
    {
        kUnknown = 0,
        kOn = 1,
        kOff = 2,
        kDeviceOff = 3
    };

    public enum ACCOUNT_TYPE
    {
        FLATFORM_ACCOUNT_TYPE_GUEST,
        FLATFORM_ACCOUNT_TYPE_STOVE_MEMBER,
        FLATFORM_ACCOUNT_TYPE_FACEBOOK_MEMBER,
        FLATFORM_ACCOUNT_TYPE_GOOGLE_MEMBER
    }

    public static StoveGameListener Instance;

    /// <summary>
    /// Also set by a LOGIN reply with code 39008 and by AUTO_GUEST_LOGIN.
    /// </summary>
    public bool IsUpdate = false;
    /// <summary>
    /// Cleared by StoveInit and set from the SDK's auto-login status once CONFIGINFO succeeds.
    /// </summary>
    public bool HasAccount = false;

    private PushStateEnum _pushState = PushStateEnum.kUnknown;
    
    /// <summary>
    /// Null until INITIALIZE replies. LoginInfoMapping writes into it without creating it, so
    /// INITIALIZE must reply before LOGIN does.
    /// </summary>
    private LoginInfo _loginInfo = null;
    public LoginInfo LoginInfoData { get { return _loginInfo; } }

    public string server_ip = string.Empty;
    public int server_port = 0;

    public string cdn_aos = string.Empty;
    public string cdn_ios = string.Empty;
        
    public class LoginInfo
    {
        public int return_code = 0;
        public long member_no = 0;
        public string member_id = string.Empty;
        public int account_typte = 0;
        /// <summary>
        /// LoginInfoMapping never sets this, so StoveSetCharacter sends whatever other code put
        /// here, 0 by default.
        /// </summary>
        public long character_no = 0;
        public string nickname = string.Empty;
        public string game_access_token = string.Empty;
    }

    bool _isLogin = false;

    public PushStateEnum PushState
    {
        get { return _pushState; }
        set { _pushState = value;  }
    }
    
    /// <summary>
    /// The first listener constructed becomes Instance; later ones leave it pointing at the first.
    /// </summary>
    public StoveGameListener()
    {
        if (Instance != null)
        {
            return;
        }

        Instance = this;
    }

    /// <summary>
    /// Anything that does not parse to a JSON object is ignored, and API ids with no case do
    /// nothing. A missing key such as return_code throws from the dictionary indexer.
    /// </summary>
    public void OnStoveSDKListener(string result)
    {
        Dictionary<string, object> resultDic = StoveMiniJSON.Json.Deserialize(result) as Dictionary<string, object>;
        if (resultDic != null)
        {
            int api_id = System.Convert.ToInt32(resultDic["api_id"]);
            StoveSDK.StoveAPI stoveAPI = (StoveSDK.StoveAPI)api_id;

            switch (stoveAPI)
            {
                case StoveSDK.StoveAPI.INITIALIZE:   // 초기화
                    {
                        RecvInitialize();
                        break;
                    }
                case StoveSDK.StoveAPI.CONFIGINFO:
                    {
                        int return_code_0 = System.Convert.ToInt32(resultDic["return_code"]);
                        // Config data is read only on return code 0; any other code ends the
                        // start-up chain here with no message.
                        if (return_code_0 == 0)
                        {
                            object configInfo = resultDic["config_info"];
                            RecvConfigInfo(configInfo);
                        }
                        break;
                    }
                case StoveSDK.StoveAPI.LOGIN:
                    {
                        int return_code_1 = System.Convert.ToInt32(resultDic["return_code"]);
                        if (return_code_1 == 0)
                        {
                            object objLoginInfo = resultDic["login_info"];
                            RecvLogin(objLoginInfo);
                        }
                        else if(return_code_1 == 39008)
                        {
                            IsUpdate = true;
                            if (ClientSocket.Instance)
                            {
                                ClientSocket.Instance.ConnectLoginServer();
                            }
                        }

                        break;
                    }
                case StoveSDK.StoveAPI.AUTO_GUEST_LOGIN:
                    {
                        RecvAutoGuestLogin();
                        break;
                    }
                case StoveSDK.StoveAPI.SETCHARACTER:
                    {
                        RecvSetCharacter();
                        break;
                    }
                case StoveSDK.StoveAPI.LOGOUT:
                    {
                        RecvLogout();
                        break;
                    }
                case StoveSDK.StoveAPI.UNREGISTER:
                    {
                        RecvUnregister(System.Convert.ToInt32(resultDic["return_code"]));
                        break;
                    }
                case StoveSDK.StoveAPI.GETPUSHINFO:
                    {
                        int return_code_2 = System.Convert.ToInt32(resultDic["return_code"]);
                        // Any positive code counts as push being off at the device level; zero or
                        // negative codes go on to read is_active.
                        if (return_code_2 > 0)
                        {
                            RecvGetPush(PushStateEnum.kDeviceOff);
                        }
                        else
                        {
                            bool bActive = System.Convert.ToBoolean(resultDic["is_active"]);
                            if (bActive)
                            {
                                RecvGetPush(PushStateEnum.kOn);
                            }
                            else
                            {
                                RecvGetPush(PushStateEnum.kOff);
                            }
                        }

                        break;
                    }
                case StoveSDK.StoveAPI.SETPUSHINFO:
                    {
                        // The set reply itself is not read; the state is fetched again with
                        // GETPUSHINFO, so RecvGetPush stores the value the SDK now holds.
                        StoveGetPush();
                        break;
                    }
                case StoveSDK.StoveAPI.GETGAMEACCESSTOKEN:
                    {
                        RecvReconnect();
                        break;
                    }
                case StoveSDK.StoveAPI.GETMARKETITEMLIST:
                    {
                        RecvGetMargetItemList();
                        break;
                    }
                case StoveSDK.StoveAPI.PURCHASE:
                    {
                        RecvInAppPurchase(System.Convert.ToString(resultDic["order_id"]), System.Convert.ToInt32(resultDic["return_code"]));
                    }
                    break;
                case StoveSDK.StoveAPI.LAUNCHUI:
                    {
                        Recv_LaunchUI(System.Convert.ToInt32(resultDic["ui_num"]), System.Convert.ToInt32(resultDic["return_code"]), System.Convert.ToString(resultDic["return_message"]));
                        break;
                    }
            }
        }
    }

    private void RecvInitialize()
    {
        // An existing LoginInfo is kept if initialization repeats; the config request is the next
        // step of the chain.
        if (_loginInfo == null)
        {
            _loginInfo = new LoginInfo();
        }

        StoveSDK.invoke(StoveSDK.StoveAPI.CONFIGINFO);

    }

    /// <summary>
    /// data must be a dictionary with server_ip, server_port and cdn_aos; otherwise dic is null or
    /// a key is missing, and an exception ends the chain.
    /// </summary>
    private void RecvConfigInfo(object data)
    {
        HasAccount = StoveSDK.getAutologinStatus();
        Dictionary<string, object> dic = data as Dictionary<string, object>;
        server_ip = System.Convert.ToString(dic["server_ip"]);
        server_port = System.Convert.ToInt32(dic["server_port"]);
        cdn_aos = System.Convert.ToString(dic["cdn_aos"]);

        if(LoginMain.Instance)
            LoginMain.Instance.OnStoveLogin();
    }

    /// <summary>
    /// Entry point of the start-up chain; the next step happens in RecvInitialize.
    /// </summary>
    public void StoveInit()
    {
        HasAccount = false;
        StoveSDK.invoke(StoveSDK.StoveAPI.INITIALIZE);
        
    }
    public void StoveLogin()
    {
        IsUpdate = false;
        StoveSDK.invoke(StoveSDK.StoveAPI.LOGIN);
    }

    /// <summary>
    /// LoginMain.Instance is not null-checked here, unlike in RecvConfigInfo, so LoginMain must
    /// exist when a login succeeds.
    /// </summary>
    private void RecvLogin(object objLoginInfo)
    {
        LoginInfoMapping(objLoginInfo);

        if(_loginInfo != null)
        {
            IsUpdate = true;
            _isLogin = true;
            LoginMain.Instance.CdnDownStart();
        }
    }

    private void RecvAutoGuestLogin()
    {
        IsUpdate = true;
    }

    /// <summary>
    /// Sends {"character_no": n}. Its reply leads to StoveGetPush, so IsUpdate stays false until
    /// the push state has come back.
    /// </summary>
    public void StoveSetCharacter()
    {
        IsUpdate = false;

        Debug.Log("[LoginInfoMapping] member_no : " + _loginInfo.character_no);
        Dictionary<string, object> values = new Dictionary<string, object>();
        values.Add("character_no", _loginInfo.character_no);
        string objData = StoveMiniJSON.Json.Serialize(values);
        StoveSDK.invoke(StoveSDK.StoveAPI.SETCHARACTER, objData);
    }

    private void RecvSetCharacter()
    {
        StoveGetPush();
    }

    /// <summary>
    /// Copies five keys from login_info into the existing LoginInfo; return_code and character_no
    /// keep their old values.
    /// </summary>
    private void LoginInfoMapping(object objLoginInfo)
    {
        Dictionary<string, object> dicInfoData = objLoginInfo as Dictionary<string, object>;

        _loginInfo.member_no = System.Convert.ToInt64(dicInfoData["member_no"]);
        _loginInfo.member_id = System.Convert.ToString(dicInfoData["member_id"]);
        _loginInfo.nickname = System.Convert.ToString(dicInfoData["nickname"]);
        _loginInfo.account_typte = System.Convert.ToInt32(dicInfoData["account_type"]);
        _loginInfo.game_access_token = System.Convert.ToString(dicInfoData["game_access_token"]);
    }

    /// <summary>
    /// Shows the indicator that RecvGetPush hides when the reply arrives.
    /// </summary>
    private void StoveGetPush()
    {
        if (ConnectUI.Instance != null)
        {
            ConnectUI.Instance.Show();
        }

        StoveSDK.invoke(StoveSDK.StoveAPI.GETPUSHINFO);
    }

    private void RecvGetPush(PushStateEnum pushState)
    {
        if (ConnectUI.Instance != null)
        {
            ConnectUI.Instance.Hide();
        }

        _pushState = pushState;
        IsUpdate = true;

        // 게임 설정에서 바꾸면 UI가 초기값으로 세팅되어서 여기서도 체크
        if (GameOptionsUI.Instance != null)
        {
            GameOptionsUI.Instance.CheckingPush();
        }
    }


    /// <summary>
    /// With a stored state other than kDeviceOff, a target of kOn sends {"is_active": true}. Any
    /// other target except kUnknown, kDeviceOff included, sends false.
    /// </summary>
    public void StoveSetPush(PushStateEnum pushState)
    {
        IsUpdate = false;

        if (ConnectUI.Instance != null)
        {
            ConnectUI.Instance.Show();
        }

        // A device-level off cannot be changed from the game, and kUnknown is not a target, so
        // both cases finish at once without calling the SDK. On this early exit the connect
        // indicator shown above is hidden again.
        if (_pushState != PushStateEnum.kDeviceOff && pushState != PushStateEnum.kUnknown)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();

            if (pushState == PushStateEnum.kOn)
            {
                values.Add("is_active", true);
            }
            else
            {
                values.Add("is_active", false);
            }

            string objData = StoveMiniJSON.Json.Serialize(values);

            StoveSDK.invoke(StoveSDK.StoveAPI.SETPUSHINFO, objData);
        }
        else // 갱신할 필요성이 없으면 그냥
        {
            IsUpdate = true;
            if (ConnectUI.Instance != null)
            {
                ConnectUI.Instance.Hide();
            }
        }
    }

    private void RecvSetPush(PushStateEnum pushState)
    {
        _pushState = pushState;
        IsUpdate = true;

        if (ConnectUI.Instance != null)
        {
            ConnectUI.Instance.Hide();
        }

        // 게임 설정에서 바꾸면 UI가 초기값으로 세팅되어서 여기서도 체크
        if (GameOptionsUI.Instance != null)
        {
            GameOptionsUI.Instance.CheckingPush();
        }
    }

    public void StoveLogout()
    {
        StoveSDK.invoke(StoveSDK.StoveAPI.LOGOUT);
    }
    /// <summary>
    /// ClientSocket.Logout does the actual work once the SDK has logged out.
    /// </summary>
    private void RecvLogout()
    {
        ClientSocket.Instance.Logout();
    }

    public void StoveUnregister()
    {
        StoveSDK.invoke(StoveSDK.StoveAPI.UNREGISTER);
    }
    /// <summary>
    /// Only return code 0 goes on to the server request. Any other code shows a message box whose
    /// callback is Logout on ClientSocket's object.
    /// </summary>
    private void RecvUnregister(int return_code)
    {
        if (return_code == 0)
        {
            Send_C2S_StoveUnregister();
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox("계정에 로그인 되어 있지 않아 다시 시작 합니다.", ClientSocket.Instance.gameObject, "Logout");
        }
    }

    private void Send_C2S_StoveUnregister()
    {
        //서버쪽에서 모든 유저정보를 지워버리면 로그인 이후부터는 응답을 받지 못함
        //먼저 클라에서 응답을 받을 수 있게 해놓고 패킷을 보내자..
        if (PacketManager.Instance && !PacketManager.Instance._packetEvent.ContainsKey(PacketType.StoveUnRegister))
            PacketManager.Instance.AddPacket(PacketType.StoveUnRegister, new EventHandler(Recv_S2C_StoveUnregister));

        CPacket pool = new CPacket();
        C2S_StoveUnRegister outPacket = new C2S_StoveUnRegister();
        pool.AddBsonPacket(outPacket, PacketType.StoveUnRegister);
        ClientSocket.Instance.SendPacketWaitRequest(pool);
    }

    /// <summary>
    /// Results 0 and 10143 both end in a restart prompt with the Logout callback; any other result
    /// shows nothing.
    /// </summary>
    private void Recv_S2C_StoveUnregister(CPacket packet)
    {
        if (packet != null)
        {
            S2C_StoveUnRegister unRegi = packet.GetBsonPacket<S2C_StoveUnRegister>();
            if (unRegi != null)
            {
                switch (unRegi.result)
                {
                    case 0:
                        MessageBoxUI.Instance.PushMessageBox("계정 탈퇴가 완료 되었습니다. 게임을 재시작 합니다.", ClientSocket.Instance.gameObject, "Logout");
                        break;
                    case 10143:
                        MessageBoxUI.Instance.PushMessageBox("이미 탈퇴가 완료 되었습니다. 게임을 재시작 합니다.", ClientSocket.Instance.gameObject, "Logout");
                        break;
                }
            }
        }
    }

    public void StoveReconnect()
    {
        StoveSDK.invoke(StoveSDK.StoveAPI.GETGAMEACCESSTOKEN);
    }

    private void RecvReconnect()
    {
    }

    public void StoveGetMarketItemList()
    {
        StoveSDK.invoke(StoveSDK.StoveAPI.GETMARKETITEMLIST);
    }

    private void RecvGetMargetItemList()
    {
    }

    /// <summary>
    /// Only code 0 forwards the order id to InAppManager. Every other code shows a failure message
    /// with the code, and the order id goes no further.
    /// </summary>
    public void RecvInAppPurchase(string orderId, int result_code)
    {
        switch (result_code)
        {
            default:
                MessageBoxUI.Instance.PushMessageBox(string.Format("구매가 실패 했습니다.\nErrorCode({0})", result_code));
                break;

            case 0:         // Purchase Success
                {
                    InAppManager.Instance.SendInAppPurchase(orderId);
                    break;
                }
        }
    }

    /// <summary>
    /// Sends the same request as ShowLaunchUI with EXITPOPUP.
    /// </summary>
    public void ShowExitPopup()
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        values.Add("ui_num", (int)StoveSDK.StoveLaunchUI.EXITPOPUP);
        string objData = StoveMiniJSON.Json.Serialize(values);
        StoveSDK.invoke(StoveSDK.StoveAPI.LAUNCHUI, objData);
    }
    
    public void ShowLaunchUI(StoveSDK.StoveLaunchUI launchUIType)
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        values.Add("ui_num", (int)launchUIType);
        string objData = StoveMiniJSON.Json.Serialize(values);
        StoveSDK.invoke(StoveSDK.StoveAPI.LAUNCHUI, objData);
    }

    /// <summary>
    /// return_msg is lowercased first so the closed check ignores case. On the exit popup, return
    /// code -1 quits the application. When the automatic notice popup closes with code 0, the event
    /// screen opens next, so the two appear in sequence.
    /// </summary>
    public void Recv_LaunchUI(int ui_num, int return_code, string return_msg)
    {
        return_msg = return_msg.ToLower();
        switch ((StoveSDK.StoveLaunchUI)ui_num)
        {
            case StoveSDK.StoveLaunchUI.EXITPOPUP:
                {
                    if (return_code == -1)
                    {
                        Application.Quit();
                    }
                }
                break;
            case StoveSDK.StoveLaunchUI.POPUPNOTICE_AUTO:
                {
                    if (return_code == 0 && return_msg.Contains("closed") == true)
                    {
                        Instance.ShowLaunchUI(StoveSDK.StoveLaunchUI.EVENT);
                    }
                }
                break;
        }
    }
}
