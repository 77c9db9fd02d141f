/*
 * Runs the login scene as a state machine that Update checks every frame. Start picks the first
 * state. The CDN step either builds the CDN info locally or connects to the login server, and
 * OnCDNInfo then starts bundle loading. BundleDownload shows the prologue or a progress panel
 * until the bundles are loaded, then starts the table load, and a finished table load opens the
 * game server connection. OnRecvLoginInfo collects four login replies and sends a single
 * LoginNotice request once all have arrived; the reply either loads UIScene at once or steps
 * through notice images first. Other code reaches this object through the static Instance, which
 * Awake sets and OnDestroy clears.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoginMain : MonoBehaviour {

    /// <summary>
    /// Update does work only in kCDNInfoServerConnect, kBundleDownload and kWaitLoadingTable. Every
    /// other state is a wait that outside calls end, such as ChangeState, CdnDownStart,
    /// OnBundleTableDownload or Login.
    /// </summary>
    public enum LoginState {
        kStateNone,
        kPlayPrologue,
        kCDNInfoServerConnect,
        kCDNInfoWait,
        kHSPLoginWait,
        kBundleTableDownload,
        kBundleDownload,
        kWaitLoadingTable,
        kWaitLoginServerConnect,
        kLogin,
        kLoginWait,
        kStoveLoginWait
    };

    #region STOVE_SDK_LOGIN

    #endregion

    #region singleton

    /// <summary>
    /// Awake sets this with no duplicate check, so a later LoginMain replaces it, and OnDestroy
    /// sets it to null in every case.
    /// </summary>
    public static LoginMain Instance = null;


    /// <summary>
    /// Last LoginNotice reply, read by PrcNoticeNumber and ShowNotice; it stays null until
    /// Recv_LoginNotice runs.
    /// </summary>
    S2C_LoginNotice loginNotice;
    #endregion

    #region Inspector

    public UIRoot _loginUIRoot;

    LoginState State;

    /// <summary>
    /// Every state change in this class goes through this property, which only passes the value to
    /// State.
    /// </summary>
    public LoginState _state
    {
        get
        {
            return State;
        }
        set
        {
            State = value;
        }
    }

    public GameObject _loadPanelObj;
    public UILabel _label_TotalProgress;
    public UILabel _label_CurFileProgress;
    public UISprite _sprite_CurProgress;
    public UILabel _staticLabel_DownloadTip;
    public GameObject _blackPanel;
    
	/// <summary>
	/// Each flag is set by one LoginRecvInfoType case in OnRecvLoginInfo. Nothing in this class
	/// resets them.
	/// </summary>
	bool _recvUserInfo = false;
	bool _recvHeroInven = false;
	bool _recvGuardian = false;
	bool _recvAchieveInfo = false;

    /// <summary>
    /// Tells OnRecvLoginInfo which login reply has just arrived.
    /// </summary>
    public enum LoginRecvInfoType
    {
        kUserInfo,
        kHeroInven,
        kGuardianInfo,
        kAchieve
    }
    #endregion

    public bool _bStarted = false;

    public UILabel _versionLabel;
    void Awake()
    {
        Instance = this;
        _state = LoginState.kStateNone;
        
        // Both tables are loaded before Start runs, because Update and BundleDownload format their
        // labels and message boxes through InGameSystemMessage.
        TextAsset textAsset11 = ResourceManager.Instance.RetrieveObject<TextAsset>(string.Format("{0}InGameSystemMessageTable", LanguageManager.GetXmlInPackagePath()));
        DataTable.InitializeTable(textAsset11.ToString(), "InGameSystemMessage");

        TextAsset textAsset12 = ResourceManager.Instance.RetrieveObject<TextAsset>(string.Format("{0}PrologueTable", LanguageManager.GetXmlInPackagePath()));
        DataTable.InitializeTable(textAsset12.ToString(), "PrologueTable");

        // Notices are counted from index 0 in the notice arrays of the LoginNotice reply.
        loginNoticeCount = 0;
    }
    public void ChangeState(LoginState state)
    {
        _state = state;
    }
    IEnumerator Start()
    {
        _bStarted = false;
        _blackPanel.SetActive(false);
        // Both settings count as on (1) when nothing has been saved. Global volume drops to 0 only
        // when both are saved as 0.
        SoundManager.Instance.m_musicOnOff = PlayerPrefs.GetInt("MusicOnOff", 1);
        SoundManager.Instance.m_soundOnOff = PlayerPrefs.GetInt("SoundOnOff", 1);
        if (SoundManager.Instance.m_musicOnOff == 0 && SoundManager.Instance.m_soundOnOff == 0)
        {
            AudioListener.volume = 0;
        }

        SoundManager.Instance.PlayMusic("GOD_Title_BGM_MASTER");
        // Only the saved value -2 keeps the system sleep setting. Any other value, including the
        // default 0, keeps the screen awake.
        int _playerScreenSleep=PlayerPrefs.GetInt("ScreenSleep",0);
        if (_playerScreenSleep == -2)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        _loadPanelObj.SetActive(false);
        // With _isTellanor the CDN step starts at once. Otherwise the state waits until something
        // calls CdnDownStart or ChangeState.
        if(ClientSocket.Instance._isTellanor) _state = LoginState.kCDNInfoServerConnect;
        else _state = LoginState.kHSPLoginWait;
        _bStarted = true;

        // Checks every 0.1 s until PacketManager exists, so the LoginNotice handler is registered
        // only after that.
        while (PacketManager.Instance == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        PacketManager.Instance.AddPacket(PacketType.LoginNotice, Recv_LoginNotice);
    }

    #region STOVE_SDK_SYSTEM
    public void OnStoveLogin()
    {
        StoveGameListener.Instance.StoveLogin();        
    }
    #endregion
    /// <summary>
    /// Update sees this state on the next frame and starts the CDN step.
    /// </summary>
    public void CdnDownStart()
    {
        _state = LoginState.kCDNInfoServerConnect;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Each reply asks for the next piece of data: user info leads to PvP and hero requests, hero
    /// inventory to guardian, item, costume and equipment requests, and guardian info to
    /// achievements.
    /// </summary>
    public void OnRecvLoginInfo(LoginRecvInfoType infoType)
    {
        switch (infoType)
        {
            case LoginRecvInfoType.kUserInfo:
                PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Info();
				PvpTeamManager.Instance.Send_C2S_PvpInfo();
                if(HeroInven.Instance != null)
                {
                    HeroInven.Instance.Send_C2S_Hero_Skill_Order_List();
                    HeroInven.Instance.Send_C2S_Hero_Inven();
                }
				_recvUserInfo = true;

                if(PlatformHelper.Instance != null) PlatformHelper.Instance.SendHSPUserLevel("login");
                break;
            case LoginRecvInfoType.kHeroInven:
                if (TownInfo.Instance != null) TownInfo.Instance.Send_C2S_Guardian_List(ClientSocket.Instance._loginResult.userID);
                if (ItemInven.Instance != null)
                {
                    ItemInven.Instance.Send_C2S_Item_Inven();
                    // This flag is set only when ItemInven.Instance exists. If it stays false, the
                    // LoginNotice request below is not sent.
                    _recvHeroInven = true;
                }
                UserInfo.Instance.Send_C2S_Costume_Inven();
                
                if (EquipInven.Instance != null)
                {
                    EquipInven.Instance.Send_C2S_Equip_Inven();
                }
                break;
            case LoginRecvInfoType.kGuardianInfo:
                if (AchieveStorage.Instance != null)
                {
                    AchieveStorage.Instance.SetUserAchieve();

                    // The achievement list is requested from kBegin only when LoadData returns
                    // false.
                    if(AchieveStorage.Instance.LoadData() == false)
                    {
                        AchieveStorage.Instance.Send_C2S_Achieve_List(AchieveStorage.UpdateType.kBegin);
                    }
                }
				_recvGuardian = true;
                break;
            case LoginRecvInfoType.kAchieve:
				_recvAchieveInfo = true;
                break;
        }
		// The request goes out once, on the call where the last of the four flags becomes true.
		// _isSendLoginNotice is set first, so any later call skips this block.
		if(_isSendLoginNotice == false && _recvUserInfo == true && _recvHeroInven 
	           && _recvGuardian == true && _recvAchieveInfo)
		{
			_isSendLoginNotice = true;
			UserInfo.Instance.Send_C2S_Event_List();
            UserInfo.Instance.Send_Event_Gather_List();
            UserInfo.Instance.Send_C2S_Event_Gather_RankRewardList();
            
            TownInfo.Instance.Send_C2S_Town_Battle_History(false);
            
            CPacket packet = new CPacket();
            C2S_LoginNotice cls = new C2S_LoginNotice ();
            // The request body is an empty C2S_LoginNotice; Recv_LoginNotice, registered in Start,
            // handles the reply.
            packet.AddBsonPacket(cls , PacketType.LoginNotice);
			
            ClientSocket.Instance.SendPacketWaitRequest(packet);
		}
    }
    private void Recv_LoginNotice(CPacket packet)
    {
        loginNotice = packet.GetBsonPacket<S2C_LoginNotice>();
        // An inactive notice goes straight to UIScene; an active one starts the notice sequence at
        // loginNoticeCount.
        if (!loginNotice.isActive)
        {
            LoadUIScene();
        }
        else
        {
            ShowNotice();
        }
    }
    /// <summary>
    /// Moves loginNoticeCount forward past notices that have a saved loginnotice{n} key dated
    /// today, and calls LoadUIScene when none are left or loginNotice is null. Example: img_url has
    /// 2 entries and both keys were saved today, so the count goes 0→1→2, and the call at 2 loads
    /// UIScene.
    /// </summary>
    public void PrcNoticeNumber()
    {
        if (loginNotice != null && loginNotice.img_url.Length>0 &&  loginNoticeCount < loginNotice.img_url.Length)
        {
            if (PlayerPrefs.HasKey(string.Format("loginnotice{0}", loginNoticeCount)))
            {
                if (!CheckDateTimePopup())
                {
                    if (loginNoticeCount < loginNotice.img_url.Length)
                    {
                        loginNoticeCount++;
                        PrcNoticeNumber();
                    }
                    else
                    {
                        LoadUIScene();
                        return;
                    }
                }
            }
        }
        else
        {
            LoadUIScene();
            return;
        }
    }
    public void ShowNotice()
    {
        PrcNoticeNumber();
        // isLoading is true once PrcNoticeNumber has called LoadUIScene; in that case no notice is
        // shown.
        if (!isLoading)
        {
            if (loginNoticeCount < loginNotice.link_url.Length && loginNoticeCount >= 0 && loginNoticeCount < loginNotice.link_url.Length)
            {
                // The link and the image are both looked up with the current country key in the
                // entry at loginNoticeCount. An entry without that key is skipped, and the method
                // runs again for the next index.
                if (loginNotice.link_url[loginNoticeCount].ContainsKey((int)CountryManager.GetCountry()))
                {  
                    loginNoticeLinkUrl = loginNotice.link_url[loginNoticeCount][(int)CountryManager.GetCountry()];
                    _loginNoticeObj.SetActive(true);
                    // The image is requested at 1280×720.
                    _loginNoticeSprite.SetTexture(loginNotice.img_url[loginNoticeCount][(int)CountryManager.GetCountry()], new Vector2(1280, 720));
                }
                else
                {
                    loginNoticeCount++;
                    ShowNotice();
                }
            }
        }
    }
    /// <summary>
    /// Closes the current notice and shows the next one.
    /// </summary>
    public void HideNotice()
    {
        if (_noticeTodayViewCheck.value)
        {
            // Saving the current time under loginnotice{n} makes CheckDateTimePopup return false
            // for that index for the rest of the day, so PrcNoticeNumber skips it. The key format
            // must match the one read there.
            PlayerPrefs.SetString(string.Format("loginnotice{0}", loginNoticeCount), DateTime.Now.ToString());
            PlayerPrefs.Save();
            _noticeTodayViewCheck.value = false;
        }
        loginNoticeCount++;
        ShowNotice();
    }
    public void LoadUIScene()
    {
        // Setting isLoading first keeps any ShowNotice call after this from opening another
        // notice.
        isLoading = true;
        _loginNoticeObj.SetActive(false);
        _loadPanelObj.SetActive(false);
        LoginLoadingUI.Instance.LoadSecene("UIScene");
    }
    private float _cdnWaitTimer;
    /// <summary>
    /// Set once the bundles are loaded and the table load has been started, so the loaded branch of
    /// BundleDownload starts it only once.
    /// </summary>
    bool _bDownloadOK = false;
    public void SetCdnDownloadCheck()
    {
        StartCoroutine("CdnDownloadCheck");
    }
    /// <summary>
    /// Shows ConnectUI, then checks every 0.1 s until an ACCEPT_TERMS PlayerPrefs key exists. Only
    /// the key's presence is checked, not its value. After that it moves to kBundleDownload.
    /// </summary>
    IEnumerator CdnDownloadCheck()
    {
        ConnectUI.Instance.Show();
        _cdnWaitTimer = Time.realtimeSinceStartup;
        while (!PlayerPrefs.HasKey("ACCEPT_TERMS"))
        {
            yield return new WaitForSeconds(0.1f);
        }
        _state = LoginState.kBundleDownload;
    }
    /// <summary>
    /// Update calls this every frame while in kBundleDownload. Without bundles the tables load at
    /// once. With a patch, the prologue and download UI run until the bundles are loaded. Without a
    /// patch, a progress panel updates each frame. Each path ends by loading tables and moving to
    /// kWaitLoadingTable.
    /// </summary>
    void BundleDownload()
    {
        if (ResourceManager.Instance._bUseBundle)
        {
            // Returns on every frame until the agreement flag is set, so the download UI does not
            // appear before that.
            if (ResourceManager.Instance._bAgree == false)
            {
                return;
            }

            if (ResourceManager.Instance._bNeedPatch)
            {
                if(ResourceManager.Instance._bBundleLoaded == false)
                {
                    // The activeInHierarchy check keeps the prologue from being shown again on
                    // every frame.
                    if(PrologueUI.Instance.gameObject.activeInHierarchy == false)
                    {
                        ConnectUI.Instance.Hide();
                        PrologueUI.Instance.Show();
                        PrologueUI.Instance.ShowDownloadUI();
                    }
                }
                else
                {
                    if (!_bDownloadOK)
                    {
                        // Once LoopPlay is true the prologue is hidden and the tables load. Until
                        // then ShowStartPanel is called again on every frame.
                        if (PrologueUI.Instance.LoopPlay)
                        {
                            _bDownloadOK = true;
                            
                            PrologueUI.Instance.Hide();
                            DataTable.LoadTableFromPC();
                            _state = LoginState.kWaitLoadingTable;
                        }
                        else
                        {
                            PrologueUI.Instance.ShowStartPanel();
                        }
                    }
                }
            }
            else
            {
                if(ResourceManager.Instance._bBundleLoaded == false)
                {
                    if(_loadPanelObj.activeInHierarchy == false)
                    {
                        _loadPanelObj.SetActive(true);
                    }
                    // _downloadProgress is used as a 0–1 fraction. For example, 0.375 gives the
                    // label 37 (the int cast drops the fraction) and a fill of 0.375.
                    _label_CurFileProgress.text = string.Format(InGameSystemMessage.GetPropertyFromLanguage("Label_DownloadCurrentFileProgress"), (int)(ResourceManager.Instance._downloadProgress * 100.0f));
                    // The file count is shown as one based: _downloadCount 2 of _downloadEndCount
                    // 5 is shown as 3 and 5.
                    _label_TotalProgress.text = string.Format(InGameSystemMessage.GetPropertyFromLanguage("Label_DownloadTotalProgress"), ResourceManager.Instance._downloadCount + 1, ResourceManager.Instance._downloadEndCount);
                    _sprite_CurProgress.fillAmount = ResourceManager.Instance._downloadProgress;
                }
                else
                {
                    if (!_bDownloadOK)
                    {
                        _bDownloadOK = true;
                        _loadPanelObj.SetActive(false);
                        DataTable.LoadTableFromPC();
                        _state = LoginState.kWaitLoadingTable;
                    }
                }
            }
        }
        else
        {
            _loadPanelObj.SetActive(false);
            DataTable.LoadTableFromPC();
            _state = LoginMain.LoginState.kWaitLoadingTable;
        }
    }
    /// <summary>
    /// Moves to kLoginWait, which Update ignores, and shows the ID login panel.
    /// </summary>
    public void Login()
    {
        SoundManager.Instance.PlayMusic("GOD_Title_BGM_MASTER");
        _loadPanelObj.SetActive(false);
        _state = LoginState.kLoginWait;
        LoginUI.Instance.Show();
    }

    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape on an open notice skips the remaining notices and loads UIScene. Otherwise it
            // opens the exit box or closes it if it is already open.
            if (_loginNoticeObj.activeInHierarchy)
            {
                LoadUIScene();
            }
            else
            {
                if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy)
                {
                    ExitMessageBoxUI.Instance.Hide();
                }
                else
                {
                    // Pressing OK in the exit box calls OnExitGame on Main's GameObject.
                    ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("ExitGame"), Main.Instance.gameObject, "OnExitGame", InGameSystemMessage.GetPropertyFromLanguage("Ok"));
                }
            }
            
        }
        switch(_state)
        {
            case LoginState.kCDNInfoServerConnect:
                {
                    // The state moves to kCDNInfoWait first, so this case runs only once. On the
                    // kStove server the CDN info is built from StoveGameListener.cdn_aos and
                    // OnCDNInfo runs at once; on other servers it connects to the login server and
                    // stays in kCDNInfoWait.
                    _state = LoginState.kCDNInfoWait;
                    if(ClientSocket.Instance.connectServer == ClientSocket.ServerType.kStove)
                    {
                        ClientSocket.Instance._cdnInfo = new S2C_CDNInfo();
                        ClientSocket.Instance._cdnInfo.address = StoveGameListener.Instance.cdn_aos;
                        if (Instance)
                            Instance.OnCDNInfo();
                        break;
                    }
                    ClientSocket.Instance.ConnectLoginServer();
                    break;
                }
            case LoginState.kBundleTableDownload:
                break;
            case LoginState.kBundleDownload:
                {
                    BundleDownload();
                    break;
                }
            case LoginState.kWaitLoadingTable:
                {
                    // Checked every frame until the tables finish loading. ConnectGameServer then
                    // moves to kWaitLoginServerConnect, so the connection is opened only once.
                    if (DataTable.Instance.IsLoadingCompleate())
                    {
                        if (ConnectUI.Instance != null)
                        {
                            ConnectUI.Instance.Hide();
                        }

                        if (Instance != null)
                        {
                            Instance.ConnectGameServer();
                        }
                        else
                        {
                            ClientSocket.Instance.ConnectLoginServer();
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Opens the login server connection and moves to kWaitLoginServerConnect, a state Update does
    /// nothing with.
    /// </summary>
    public void ConnectGameServer()
    {
        ClientSocket.Instance.ConnectLoginServer();
        _state = LoginState.kWaitLoginServerConnect;
    }

    public void OnCDNInfo()
    {
        // The state is set before bundle loading starts. kBundleTableDownload does nothing in
        // Update, so the flow waits until OnBundleTableDownload moves it to kBundleDownload.
        ChangeState(LoginState.kBundleTableDownload);
        ResourceManager.Instance.StartBunddleLoad();
    }
    public void OnBundleTableDownload()
    {
        ChangeState(LoginState.kBundleDownload);
    }

    //로그인공지 버튼 클릭
    public void OnLoginNoticeClick()
    {
        if (!string.IsNullOrEmpty(loginNoticeLinkUrl))
        {
        }
    }

    public DownloadSprite _loginNoticeSprite;
    public GameObject _loginNoticeObj;
    public UIToggle _noticeTodayViewCheck;
    public UISprite _noticeCheck;
    /// <summary>
    /// One-shot guard for the LoginNotice request in OnRecvLoginInfo.
    /// </summary>
    bool _isSendLoginNotice = false;
    
    /// <summary>
    /// Link of the notice on screen, set by ShowNotice for the current country.
    /// </summary>
    string loginNoticeLinkUrl = string.Empty;
    string saveNoticeString = "NoticeNumber";
    /// <summary>
    /// Index into the notice arrays. PrcNoticeNumber, ShowNotice and HideNotice move it forward.
    /// </summary>
    int loginNoticeCount;
    /// <summary>
    /// Set only by LoadUIScene; nothing in this class sets it back to false.
    /// </summary>
    bool isLoading;



    //날짜변경시 팝업 출력 확인
    public bool CheckDateTimePopup()
    {
        // With no saved key, the default date 2000-01-01 differs from today, so the method returns
        // true. A saved string that cannot be parsed returns false. Only the dates are compared,
        // so a time saved late yesterday counts as a different day.
        string compereDate = PlayerPrefs.GetString(string.Format("loginnotice{0}", loginNoticeCount),new DateTime(2000, 1, 1).ToString());
        DateTime compereTime;
        if (DateTime.TryParse(compereDate, out compereTime))
        {
            if (DateTime.Now.Date != compereTime.Date) 
            {           
                //날짜가 다르면 출력 
                return true;
            }
            else
            {
                return false; 
            }
        }
        return false;
    }

   
}
