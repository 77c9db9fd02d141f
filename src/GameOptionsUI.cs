/*
 * Drives the in-game options window: it switches between an options tab and an info tab, loads
 * each saved setting into its toggles, applies settings through Unity's QualitySettings,
 * Application, Screen and the sound and push managers, and writes changes back to PlayerPrefs.
 * Most settings follow one pattern: an On… loader reads a key, or, when the key is absent, turns a
 * toggle on and calls the matching OnClicked… handler so the default is applied and saved. The
 * handlers compare against cached _player… fields so that only real changes are persisted. A
 * shared message-box area serves logout, account withdrawal and a country/language picker whose
 * slots are rebuilt from CountryTableData each time it opens. Server replies arrive through
 * handlers registered with PacketManager in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;

/// <summary>
/// Single-instance window: Awake keeps the first instance in the static Instance and destroys any
/// later copy.
/// </summary>
public class GameOptionsUI : UIWindow
{
    #region Member Variable
    /// <summary>
    /// Indices into _toggleMainOptions and _windowMainOptions; the tab handlers walk both arrays in
    /// step, so their order must match these values.
    /// </summary>
    private const int TAB_GAME_OPTION = 0;
    private const int TAB_GAME_INFO   = 1;

    // Option
    private const int SET_LOW    = 0;
    /// <summary>
    /// Quality values are passed straight to QualitySettings.SetQualityLevel and also index
    /// _toggleOptionGraphic, so they expect at least three quality levels defined in this order.
    /// </summary>
    private const int SET_MEDIUM = 1;
    private const int SET_HIGH   = 2;
    /// <summary>
    /// SET_OFF and SET_ON are the stored values for the BGM, sound and end-battle keys; SET_OFF has
    /// the same value, 0, as SET_LOW, and each is only compared against its own key.
    /// </summary>
    private const int SET_OFF    = 0;
    private const int SET_ON     = 1;

    /// <summary>
    /// Indices into _toggleOptionType, one per on/off option.
    /// </summary>
    private const int TOGGLE_BGM         = 0;
    private const int TOGGLE_SOUND       = 1;
    private const int TOGGLE_SCREEN      = 2;
    private const int TOGGLE_ENDBATTLE   = 3;
    private const int TOGGLE_PUSHALLAM = 4;
    

    // Msg
    private const int MSGBOX_MAIN    = 0;
    /// <summary>
    /// Indices into _msgBoxObjType; MSGBOX_MAIN (0) is the shared backdrop that MessageBoxOpen
    /// activates together with one of the other three boxes.
    /// </summary>
    private const int MSGBOX_COMMON  = 1;
    private const int MSGBOX_COUNTRY = 2;
    private const int MSGBOX_ONEBTN  = 3;

    private const string PP_ACCOUNT_TYPE = "_AccountType";
    /// <summary>
    /// Suffixes appended to the player ID to build per-account PlayerPrefs keys, e.g. user ID "u42"
    /// gives "u42_CountryType".
    /// </summary>
    private const string PP_COUNTRY_TYPE = "_CountryType";
    private const string PP_LANGUAGE_TYPE = "_LanguageType";
    
    /// <summary>
    /// Set by the first instance's Awake; CheckingPush and the push handler read their sprites
    /// through it.
    /// </summary>
    public static GameOptionsUI Instance;
    
    public GameObject _uiObj;

    public UIToggle[]   _toggleMainOptions;    // Game Option, Game Info
    public UIToggle[]   _toggleOptionGraphic;  // Low, Medium, High
    public UIToggle[]   _toggleOptionFrame;
    public UIToggle[]   _toggleOptionType;     // Bgm, SoundEffect, ScreenOff, EndbattleAlert, info etc.. On/Off
    /// <summary>
    /// -1 until a tab has been chosen; Show selects the info tab only while it is still -1, and the
    /// tab handlers set it to TAB_GAME_OPTION or TAB_GAME_INFO.
    /// </summary>
    public int          _mainOptionState;      

    private string _userID;
    /// <summary>
    /// Cached screen-sleep value compared against SleepTimeout constants; it starts at 0, which
    /// matches neither NeverSleep nor SystemSetting, so the first handler call saves unless
    /// OnScreenSleep has loaded a value first.
    /// </summary>
    private int    _playerScreenSleep;

    public UISprite _countryIcon;
    public UIButton _btnCountrySet;
    public UIButton _btnCoupon;
    #endregion

    #region Content Object 
    public GameObject[] _windowMainOptions;
    public GameObject[] _msgBoxObjType;

    /* Staff */
    public GameObject   table_Staff;
    public UITable      table_Country;

    public GameObject   pref_StaffObj;
    public GameObject   pref_CountryObj;

    public GameObject   obj_credit;

    public TweenPosition                tweenPos_Staff;
    public UIDraggableCamera            draggableCam_Country;
    #endregion

    #region License
    public string _urlGoogleLicense;
    public string _urlOfficialCafe;
    public string _urlOfficialGuide;
    #endregion

    #region Localization
    [Header("Main")]
    [Header("Localization")]
    public UILabel label_mainTitle;
    public UILabel label_tapOption;
    public UILabel label_tabInfo;
    public UILabel label_Qna;
    public UILabel lable_Stove;
    public UILabel label_Version;

    [Header("Info")]
    public UILabel label_Google;
    // 공지는 stove 메뉴만 추가
    public UILabel label_GameNews;
    public UILabel label_Guide;
    public UILabel label_Cafe;
    public UILabel label_Staff;
    public UILabel label_ScenarioTutorial;
    public UILabel label_Coupon;
    public UILabel label_Unsubscribe;
    public UILabel label_Logout;

    public UILabel label_PlayerID;

    public UILabel label_StoveRegister;
    public GameObject Obj_StoveRegister;

    [Header("Option")]
    public UILabel label_Graphic;
    public UILabel label_Frame;
    public UILabel[] labels_Graphic_Option;     // Low, Medium, High
    public UILabel[] labels_Frame_Option;
    // BGM, Sound effect, Screen sleep, End battle alert, 국가설정, 언어설정 등 Toggle ON/OFF
    public UILabel label_Bgm;
    public UILabel label_EffectSound;
    public UILabel label_ScreenOff;
    public UILabel label_EndBattle;
    public UILabel label_PushAllam;
    public UILabel label_Bgm_OnOff;
    public UILabel label_SoundEffecf_OnOff;
    public UILabel label_Screen_OnOff;
    public UILabel label_Vibrate_OnOff;
    public UILabel label_PushAllam_OnOff;

    // 지역관련
    public UILabel label_Country;
    public UILabel label_CountryChage;
    public UILabel label_Language;
    public UILabel label_LanguageChange;
    public UILabel label_playerLanguage;

    public UISprite sprite_push_on;
    public UISprite sprite_push_off ;

    [Header("MessageBox")]
    // 1 Btn
    public UILabel lable_MsgBoxOnebtn_Message;
    public UILabel label_MsgBoxOnebtn_Btn;
    // 2 Btn
    public UILabel lable_MsgBoxCommon_Message;
    public UILabel lable_MsgBoxCommon_Leftbtn;
    public UILabel label_MsgBoxCommon_Rightbtn;
    // 국가설정 창
    public UILabel lable_MsgBoxCountry_Title;
    public UILabel lable_MsgBoxCountry_Btn;
    #endregion

    #region 지역 팝업
    /// <summary>
    /// Selected id for the country/language picker; read by OnClickedCountryChange and reset to -1
    /// by CountrySettingExit.
    /// </summary>
    private int _myCountryID;
    public int COUNTRY_ID
    {
        get {return _myCountryID;}
        set {_myCountryID = value;}
    }

    /// <summary>
    /// Toggles of the slots currently in the picker; CountryGrid clears and refills it whenever it
    /// rebuilds the grid.
    /// </summary>
    private List<UIToggle> _listCountrySelectToggle = new List<UIToggle>();
    public List<UIToggle> SELECT_TOGGLE
    {
        get { return _listCountrySelectToggle;}
        set { _listCountrySelectToggle = value;}
    }
    #endregion

    #region PlayerOption Value
    /// <summary>
    /// _isFirstShow makes Localization run only on the first Show. In each _player… field, -1 means
    /// not loaded or applied yet; it matches no real setting, so the first handler call always
    /// applies and saves, and later calls skip values that already match.
    /// </summary>
    private bool _isFirstShow = true;
    private int _playerTargetFps = -1;
    private int _playerQuality    = -1;
    private int _playerBGM        = -1;
    private int _playerSound      = -1;
    private int _playerAlertPush      = -1;
    private int _playerAlertEndBattle = -1; 
    private int _playerCountry    = -1;
    private int _playerLanguage   = -1;
    #endregion

    /// <summary>
    /// "country" or "language", set by CountryGrid and used by OnClickedCountryChange to decide
    /// what the picker's confirm button changes.
    /// </summary>
    private string _curCountryPopup;
    /// <summary>
    /// "withdrawal", "logout" or empty; MsgBoxClose, first called in Start, sets it to empty, so it
    /// is non-null once Start has run and OnClickedCommonMessageBoxOK can call Equals on it.
    /// </summary>
    private string _curCommonPopup;

    void Awake()
    {
        if (!Instance)
        {
            Instance = this;    
        }        
        else
        {
            // Destroy is deferred to the end of the frame, so a duplicate still runs the rest of
            // Awake, including Hide.
            Destroy(gameObject);
        }

    _mainOptionState = -1;

        // Goes through the Hide override, which turns the info tab on before the base class hides
        // the window.
        Hide();
    }

    void Start()
    {
    // _uiObj may have been deactivated during a tutorial replay in Show, so Start turns it back
    // on; closing every message box also sets _curCommonPopup to an empty string.
    _uiObj.SetActive(true);
        MsgBoxClose();
        CheckShowCoupon();
    // Registers the reply handlers; the unregister reply is what finishes the withdrawal flow
    // started in OnClickedCommonMessageBoxOK.
    PacketManager.Instance.AddPacket(PacketType.Change_Push, Recv_S2C_Change_Push);
    PacketManager.Instance.AddPacket(PacketType.Coupon, Recv_S2C_Coupon);
    PacketManager.Instance.AddPacket(PacketType.GameUnRegister, Recv_S2C_GameUnRegister);
    }

    #region Initialize
    /// <summary>
    /// Fills every static label from InGameMessageTable in the current language. Show calls it only
    /// once, so later language changes do not refresh these labels from here.
    /// </summary>
    private void Localization()
    {
        label_mainTitle.text        = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionTitle");
        label_tapOption.text        = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionTabOption");
        label_tabInfo.text          = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionTabInfo");

        label_Graphic.text          = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionGraphic");
        label_Frame.text            = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionFrame");
        label_Bgm.text              = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionBgm");
        label_EffectSound.text      = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionEffectSound");
        label_ScreenOff.text        = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionScreenOff");   
        label_PushAllam.text       = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionAlertPush");

        label_EndBattle.text        = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionAlertEndBattle");


        label_Guide.text            = InGameMessageTable.GetPropertyFromLanguage("_txt_Help_GameOption");
        label_Cafe.text             = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionCafe");
        label_Coupon.text            = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionCoupon");


        label_Qna.text              = InGameMessageTable.GetPropertyFromLanguage("_txt_QnA_GameOption");
        label_Staff.text            = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionStaff");

        label_Country.text          = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionCountrySetting");
        label_CountryChage.text     = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionRegionChange");
        label_Language.text         = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionLanguageSetting");
        // The language button reuses the same change caption key as the country button.
        label_LanguageChange.text   = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionRegionChange");

        label_ScenarioTutorial.text = InGameMessageTable.GetPropertyFromLanguage("_txt_Tutorial_GameOption");
        label_Unsubscribe.text      = InGameMessageTable.GetPropertyFromLanguage("_txt_DeleteAccount_GameOption");
        label_Logout.text           = InGameMessageTable.GetPropertyFromLanguage("_lblGameOptionMsgTitleLogout");

        lable_Stove.text            = InGameMessageTable.GetPropertyFromLanguage("_txt_STOVE_GameOption");
        label_Version.text          = InGameMessageTable.GetPropertyFromLanguage("_lblGameOptionVersion");

        // Both option rows write indices 0 to 2, so each label array needs at least three entries.
        labels_Graphic_Option[0].text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionLow");
        labels_Graphic_Option[1].text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionMedium");
        labels_Graphic_Option[2].text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionHigh");

        labels_Frame_Option[0].text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionLow");
        labels_Frame_Option[1].text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionMedium");
        labels_Frame_Option[2].text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionHigh");

    	label_GameNews.text		   = InGameMessageTable.GetPropertyFromLanguage("label_GameNews");
    	label_StoveRegister.text   = InGameMessageTable.GetPropertyFromLanguage("label_StoveRegister");

        // Must run after label_Version has received its localized text, because VersionView uses
        // that text as a format string.
        VersionView();
    }

    /// <summary>
    /// Refreshes the player ID and the account-type caption on every opening; an account type other
    /// than the four listed leaves label_Google unchanged.
    /// </summary>
    public override void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        if (ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null)
        {
            _userID = ClientSocket.Instance._loginResult.userID;
            label_PlayerID.text = _userID;
        }
        
        if ( StoveGameListener.Instance != null && StoveGameListener.Instance.LoginInfoData != null )
        {
            switch ( StoveGameListener.Instance.LoginInfoData.account_typte )
            {
            case (int)StoveGameListener.ACCOUNT_TYPE.FLATFORM_ACCOUNT_TYPE_GUEST:
            label_Google.text = InGameMessageTable.GetPropertyFromLanguage("_txt_Guest_GameOption");
            break;
            case (int)StoveGameListener.ACCOUNT_TYPE.FLATFORM_ACCOUNT_TYPE_STOVE_MEMBER:
            label_Google.text = InGameMessageTable.GetPropertyFromLanguage("_txt_STOVE_GameOption");
            break;
            case (int)StoveGameListener.ACCOUNT_TYPE.FLATFORM_ACCOUNT_TYPE_FACEBOOK_MEMBER:
            label_Google.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgAccountFacebook");
            break;
            case (int)StoveGameListener.ACCOUNT_TYPE.FLATFORM_ACCOUNT_TYPE_GOOGLE_MEMBER:
            label_Google.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgAccountGoogle");
            break;
            default:
            break;
            }
        }
        gameObject.SetActive(true);

        // A tab is forced only on the first opening; afterwards the tab state left by the
        // handlers, Hide and OnEnable stands.
        if (_mainOptionState == -1)
        {
            _toggleMainOptions[TAB_GAME_INFO].value = true;
        }

	 	Obj_StoveRegister.SetActive(false);

        // During a tutorial replay the content is hidden and WaitLoading restores it once the
        // lobby has loaded. Stopping by name first keeps at most one waiting coroutine; this works
        // because it is also started by name.
        if ( ScenarioTutorialManager.Instance.IsReplay )
        {
            _uiObj.SetActive(false);

            StopCoroutine("WaitLoading");
            StartCoroutine("WaitLoading");

            ScenarioTutorialManager.Instance.EndReplay();
        }
    }

    /// <summary>
    /// Polls every half second until LoadingUI reports the main lobby state and is no longer
    /// loading, then shows the lobby and the options content again.
    /// </summary>
    IEnumerator WaitLoading()
    {
        while (LoadingUI.Instance.State != LoadingUI.LoadingUIState.kMainLobby || LoadingUI.Instance.IsLoading)
        {
            yield return new WaitForSeconds(0.5f);
        }

        MainLobbyUI.Instance.Show();
        _uiObj.SetActive(true);
    }

    public override void Hide()
    {
        // The tab toggles leave their group while hidden, so the info tab is turned on before.
        _toggleMainOptions[TAB_GAME_INFO].value = true;
        base.Hide();
    }

    /// <summary>
    /// Each activation starts on the info tab; setting the toggle first makes OnClickInfoOption
    /// pass its toggle check.
    /// </summary>
    void OnEnable()
    {
        _toggleMainOptions[TAB_GAME_INFO].value = true;
        OnClickInfoOption();
    }

    #endregion

    #region 버튼 동작
    /// <summary>
    /// Toggle callbacks fire on both on and off, so the body runs only for the toggle that became
    /// active. The loop bounds on _toggleMainOptions.Length but indexes _windowMainOptions, so both
    /// arrays need the same length. Choosing this tab reloads every option through SetupOption.
    /// </summary>
    public void OnClickGameOption()
    {
        if (_toggleMainOptions[TAB_GAME_OPTION].value)
        {
            for (int i = 0; i < _toggleMainOptions.Length; i++)
            {
                if (i == TAB_GAME_OPTION)
                {
                    _windowMainOptions[i].gameObject.SetActive(true);
                }
                else
                {
                    _windowMainOptions[i].gameObject.SetActive(false);
                }
            }

            _mainOptionState = TAB_GAME_OPTION;

            SetupOption();
        }
    }

    /// <summary>
    /// Same as OnClickGameOption for the info tab, without reloading the options.
    /// </summary>
    public void OnClickInfoOption()
    {
        if (_toggleMainOptions[TAB_GAME_INFO].value)
        {
            for (int i = 0; i < _toggleMainOptions.Length; i++)
            {
                if (i == TAB_GAME_INFO)
                {
                    _windowMainOptions[i].gameObject.SetActive(true);
                }
                else
                {
                    _windowMainOptions[i].gameObject.SetActive(false);
                }
            }

            _mainOptionState = TAB_GAME_INFO;
        }
    }
    #endregion

    #region MessageBox 동작
    /// <summary>
    /// Deactivates all four message-box objects and forgets the pending common-box action.
    /// _curCountryPopup is kept, so OnClickedCountryChange can still read it after closing the box.
    /// </summary>
    public void MsgBoxClose()
    {
        _msgBoxObjType[MSGBOX_COUNTRY].SetActive(false);
        _msgBoxObjType[MSGBOX_COMMON].SetActive(false);
        _msgBoxObjType[MSGBOX_MAIN].SetActive(false);
        _msgBoxObjType[MSGBOX_ONEBTN].SetActive(false);

        _curCommonPopup = string.Empty;
    }

    /// <summary>
    /// Quality, frame rate, BGM, sound, screen sleep and end-battle alert come from PlayerPrefs;
    /// push state comes from StoveGameListener and the region from CountryManager and
    /// LanguageManager.
    /// </summary>
    private void SetupOption()
    {
        OnQuality();
        OnTargetFps();
        OnBGM();
        OnSound();
        OnScreenSleep();
        CheckingPush();
        OnAlertEndBattle();
        OnRegion();
    }

    /// <summary>
    /// mainMsg, btnLeft and btnRight are InGameMessageTable keys, not display text. Closing
    /// everything first leaves only the backdrop and the requested box visible. btnRight is used
    /// only by the common box; the country box uses btnLeft as its confirm caption.
    /// </summary>
    private void MessageBoxOpen( int msgBoxtype, string mainMsg, string btnLeft, string btnRight = "" )
    {
        MsgBoxClose();
        _msgBoxObjType[MSGBOX_MAIN].SetActive(true);
        _msgBoxObjType[msgBoxtype].SetActive(true);

        if ( MSGBOX_COMMON == msgBoxtype)
        {
            lable_MsgBoxCommon_Message.text = InGameMessageTable.GetPropertyFromLanguage(mainMsg);
            lable_MsgBoxCommon_Leftbtn.text = InGameMessageTable.GetPropertyFromLanguage(btnLeft);
            label_MsgBoxCommon_Rightbtn.text = InGameMessageTable.GetPropertyFromLanguage(btnRight);
        }
        else if (MSGBOX_COUNTRY == msgBoxtype)
        {
            lable_MsgBoxCountry_Title.text = InGameMessageTable.GetPropertyFromLanguage(mainMsg);
            lable_MsgBoxCountry_Btn.text = InGameMessageTable.GetPropertyFromLanguage(btnLeft);
        }
        else if ( MSGBOX_ONEBTN == msgBoxtype)
        {
            lable_MsgBoxOnebtn_Message.text = InGameMessageTable.GetPropertyFromLanguage(mainMsg);
            label_MsgBoxOnebtn_Btn.text = InGameMessageTable.GetPropertyFromLanguage(btnLeft);
        }
    }

    // 회원 탈퇴
    public void OnClickedAccountwithdrawal()
    {
        MessageBoxOpen(MSGBOX_COMMON, "_lblGameOptionMsgMainUnSubscribe", "_txtGameOptionMsgBtnClose", "_lblGameOptionMsgBtnUnsubscribe");
        // The left button closes and the right one confirms. The action is stored after
        // MessageBoxOpen, because its MsgBoxClose would otherwise clear it again.
        _curCommonPopup = "withdrawal";
    }

    public void OnClickedLogOut()
    {
        MessageBoxOpen(MSGBOX_COMMON, "_lblGameOptionMsgMainLogout", "_txtGameOptionMsgBtnClose", "_lblGameOptionMsgBtnLogout");
        // Set after opening, for the same reason as in the withdrawal handler.
        _curCommonPopup = "logout";
    }

    public void OnClickedCountrySetting()
    {
        MessageBoxOpen(MSGBOX_COUNTRY, "_txt_Country_GameOption", "_txtGameOptionRegionChangeComplete");
        // Opens the picker box and fills it with every country row.
        CountryGrid("country");
    }

    public void OnClickedLanguageSetting()
    {
        MessageBoxOpen(MSGBOX_COUNTRY, "_txtGameOptionLanguageSetting", "_txtGameOptionRegionChangeComplete");
        // Same box as the country picker, but filled only with rows whose SupportLanguage is 1.
        CountryGrid("language");
    }

    /// <summary>
    /// Withdrawal only sends the request; the box stays open until Recv_S2C_GameUnRegister answers.
    /// Logout hands off to StoveGameListener, and any other value just closes the boxes.
    /// _curCommonPopup is cleared afterwards in every case.
    /// </summary>
    public void OnClickedCommonMessageBoxOK()
    {
        if (_curCommonPopup.Equals("withdrawal"))
        {
            CPacket packet = new CPacket();
            C2S_GameUnRegister packetInGame = new C2S_GameUnRegister();

            packet.AddBsonPacket(packetInGame, PacketType.GameUnRegister);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
        else if (_curCommonPopup.Equals("logout"))
        {
            OnClickLogout();
        }
        else
        {
            MsgBoxClose();
        }

        _curCommonPopup = string.Empty;
    }

    /// <summary>
    /// Reply to the unregister request. Result 0 removes this device's per-package and castle-area
    /// PlayerPrefs entries and shows a message box wired to OnGameQuit. Any other result, a null
    /// packet or a failed decode does nothing.
    /// </summary>
    private void Recv_S2C_GameUnRegister(CPacket packet)
    {
	    if( packet != null )
	    {
		    S2C_GameUnRegister recvInGame = packet.GetBsonPacket<S2C_GameUnRegister>();
		    if(recvInGame != null)
		    {
			    if(recvInGame.result == 0)
			    {
                    // 별도로 해야할 처리가 있는 경우
                    PopStoreAOSTableData[] popStoreTableDatas = Table<PopStoreAOSTableData>.DataList;
                    if( popStoreTableDatas != null )
                    {
                        for(int i = 0; i < popStoreTableDatas.Length; i++)
                        {
                            // Two keys per PopStoreAOSTableData row, e.g. ID 7 gives
                            // "Event_Package_7" and "Event_Package_Time_7".
                            string _eventPackageKey = string.Format("{0}{1}","Event_Package_",popStoreTableDatas[i].ID);
                            if( PlayerPrefs.HasKey(_eventPackageKey) == true )
                                PlayerPrefs.DeleteKey(_eventPackageKey);

                            _eventPackageKey = string.Format("{0}{1}","Event_Package_Time_",popStoreTableDatas[i].ID);
                            if( PlayerPrefs.HasKey(_eventPackageKey) == true )
                                PlayerPrefs.DeleteKey(_eventPackageKey);
                        }
                    }

                    // 캐스틀 지역 선택
                    string _playerUID = ClientSocket.Instance._loginResult.userID;
                    // The loop runs i = 1 to 6 and removes both the plain key ("Area3") and the
                    // user-prefixed key (user "u42" gives "u42Area3").
                    int _castleMaxArea = 7;
                    for( int i = 1; i < _castleMaxArea; ++i )
                    {
                        string _castleAreaPrefsKey = string.Format("Area{0}",i);
                        if( PlayerPrefs.HasKey(_castleAreaPrefsKey) == true )
                                PlayerPrefs.DeleteKey(_castleAreaPrefsKey);

                        _castleAreaPrefsKey = string.Format("{0}Area{1}",_playerUID,i);
                        if( PlayerPrefs.HasKey(_castleAreaPrefsKey) == true )
                            PlayerPrefs.DeleteKey(_castleAreaPrefsKey);
                    }

                    string _msgDieaccountKey = string.Format("Msg_GameUnRegister");
                    // Passes this gameObject and the name of OnGameQuit to MessageBoxUI together
                    // with the localized farewell text.
                    MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage(_msgDieaccountKey), gameObject, "OnGameQuit" );
			    }
			    else
			    {

			    }
		    }
	    }
    }

    public void OnGameQuit()
    {
        Application.Quit ();
    }

    
	private void OnClickLogout()
    {
        // Delegates logout entirely to StoveGameListener.
        StoveGameListener.Instance.StoveLogout();
    }

    // 화면 설정 부분
    private void OnQuality()
    {
        // With no saved "Quality", the Medium toggle is set and OnClickedQualityMedium applies and
        // saves level 1, since _playerQuality is still -1. A saved value is only reflected in the
        // toggles and the cache here; values other than 0 and 2 fall back to Medium and are cached
        // as 1.
        if (!PlayerPrefs.HasKey("Quality"))
        {
            _toggleOptionGraphic[1].value = true;
            OnClickedQualityMedium();

            return;
        }
        
        _playerQuality = PlayerPrefs.GetInt("Quality", -1);

        if (_playerQuality == SET_LOW)
        {
            _toggleOptionGraphic[0].value = true;
        }
        else if (_playerQuality == SET_HIGH)
        {
            _toggleOptionGraphic[2].value = true;
        }
        else
        {
            // Medium
            _toggleOptionGraphic[1].value = true;
            _playerQuality = SET_MEDIUM;
        }
    }
    
    /// <summary>
    /// quality is both the toggle index and the quality level. It acts only while that toggle is on
    /// and the level differs from the cache. For example, with cache 1 and High clicked, level 2 is
    /// applied with expensive changes, cached and saved.
    /// </summary>
    private void QualitySetting(int quality)
    {
        if (_toggleOptionGraphic[quality].value)
        {
            if (_playerQuality != quality)
            {
                QualitySettings.SetQualityLevel(quality, true);    // QualityLevel값을 직접 변경하는 방법은 이것밖에 없음. (unity Scripting Api에서 실행시키라고 적혀있음)

                // saved player settings
                _playerQuality = quality;
                PlayerPrefs.SetInt("Quality", _playerQuality);
                PlayerPrefs.Save();
            }
        }
    }

    public void OnClickedQualityHigh()
    {
        QualitySetting(SET_HIGH);
    }

    public void OnClickedQualityMedium()
    {
        QualitySetting(SET_MEDIUM);
    }

    public void OnClickedQualityLow()
    {
        QualitySetting(SET_LOW);
    }

    private void OnTargetFps()
    {
        // A saved 25 selects Low and 60 selects High; anything else, including Medium's 35, takes
        // the Medium toggle. As with quality, loading only sets the toggles and the cache.
        if (!PlayerPrefs.HasKey("TargetFPS"))
        {
            _toggleOptionFrame[1].value = true;    
            OnClickedTargetFpsMedium();

            return;
        }

        _playerTargetFps = PlayerPrefs.GetInt("TargetFPS", -1);

        if (_playerTargetFps == 25)
        {
            _toggleOptionFrame[0].value = true;
        }
        else if (_playerTargetFps == 60)
        {
            _toggleOptionFrame[2].value = true;
        }
        else
        {
            _toggleOptionFrame[1].value = true;
        }
    }

    /// <summary>
    /// quality is the toggle index and fps the rate. vSyncCount is set to 0 because
    /// Application.targetFrameRate is ignored while vSync is active. Example: Low turned on with
    /// cache 60 sets the target to 25 and saves it.
    /// </summary>
    private void FpsSetting(int quality, int fps)
    {
        if (_toggleOptionFrame[quality].value)
        {
            if (_playerTargetFps != fps)
            {
                QualitySettings.vSyncCount = 0;
                Application.targetFrameRate = _playerTargetFps = fps;
                // saved player settings
                PlayerPrefs.SetInt("TargetFPS", fps);
                PlayerPrefs.Save();
            }
        }
    }

    public void OnClickedTargetFpsHigh()
    {
        FpsSetting(2, 60);
    }

    /// <summary>
    /// Medium is 35 fps; OnTargetFps recognises only 25 and 60, so a saved 35 reaches its fallback
    /// branch, which is Medium.
    /// </summary>
    public void OnClickedTargetFpsMedium()
    {
        FpsSetting(1, 35);
    }

    public void OnClickedTargetFpsLow()
    {
        FpsSetting(0, 25);
    }

    // Sleep
    private void OnScreenSleep()
    {
        // A missing key turns the toggle on and calls the click handler, which stores NeverSleep.
        // A saved NeverSleep (-1) shows On; any other value, including SystemSetting, shows Off.
        if (!PlayerPrefs.HasKey("ScreenSleep"))
        {
            _toggleOptionType[TOGGLE_SCREEN].value = true;
            OnClickedScreenTurnOnOff();

            return;
        }

        _playerScreenSleep = PlayerPrefs.GetInt("ScreenSleep", SET_OFF);

        if (_playerScreenSleep == -1)    // 종료안됨
        {
            label_Screen_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
            _toggleOptionType[TOGGLE_SCREEN].value = true;
        }
        else
        {
            label_Screen_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
            _toggleOptionType[TOGGLE_SCREEN].value = false;
        }
    }

    /// <summary>
    /// Applies Screen.sleepTimeout on every call but writes PlayerPrefs only when the cached value
    /// changes; the label is refreshed in both branches.
    /// </summary>
    public void OnClickedScreenTurnOnOff()
    {
        if (_toggleOptionType[TOGGLE_SCREEN].value)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            if (_playerScreenSleep != SleepTimeout.NeverSleep)
            {
                // saved player settings
                _playerScreenSleep = SleepTimeout.NeverSleep;
                PlayerPrefs.SetInt("ScreenSleep", SleepTimeout.NeverSleep);
                PlayerPrefs.Save();
            }

            label_Screen_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;

            if (_playerScreenSleep != SleepTimeout.SystemSetting)
            {
                // saved player settings
                _playerScreenSleep = SleepTimeout.SystemSetting;
                PlayerPrefs.SetInt("ScreenSleep", SleepTimeout.SystemSetting);
                PlayerPrefs.Save();
            }

            label_Screen_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
        }
    }

    // 종료 바이브레이션
    private void OnAlertEndBattle()
    {
        // Any saved value above 0 counts as On.
        if (!PlayerPrefs.HasKey("AlertEndBattle"))
        {
            _toggleOptionType[TOGGLE_ENDBATTLE].value = true;
            OnClickedAlertEndBattleOnOff();

            return;
        }

        _playerAlertEndBattle = PlayerPrefs.GetInt("AlertEndBattle", SET_OFF);

        if (_playerAlertEndBattle > SET_OFF)
        {
            label_Vibrate_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
            _toggleOptionType[TOGGLE_ENDBATTLE].value = true;
        }
        else // Off
        {
            label_Vibrate_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
            _toggleOptionType[TOGGLE_ENDBATTLE].value = false;
        }
    }

    /// <summary>
    /// The On branch runs only when the cache is not already SET_ON, so re-checking an already-on
    /// toggle changes nothing; the Off branch saves every time the toggle is off.
    /// </summary>
    public void OnClickedAlertEndBattleOnOff()
    {
        if (_toggleOptionType[TOGGLE_ENDBATTLE].value && _playerAlertEndBattle != SET_ON)
        {
            // saved player settings
            _playerAlertEndBattle = SET_ON;
            PlayerPrefs.SetInt("AlertEndBattle", _playerAlertEndBattle);
            PlayerPrefs.Save();

            label_Vibrate_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
        }
        else if (!_toggleOptionType[TOGGLE_ENDBATTLE].value)
        {
            // saved player settings
            _playerAlertEndBattle = SET_OFF;
            PlayerPrefs.SetInt("AlertEndBattle", _playerAlertEndBattle);
            PlayerPrefs.Save();

            label_Vibrate_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
        }
    }

    // 사운드 및 음향 설정 부분
    private void OnBGM()
    {
        // Missing key: turning the toggle on and calling the handler applies and saves SET_ON,
        // because _playerBGM is still -1. Only a saved 1 counts as On.
        if (!PlayerPrefs.HasKey("BGM"))
        {
            _toggleOptionType[TOGGLE_BGM].value = true;
            OnClickedBGMTurnOnOff();

            return;
        }

        _playerBGM = PlayerPrefs.GetInt("BGM", -1);

        if (_playerBGM == SET_ON)
        {
            label_Bgm_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
            _toggleOptionType[TOGGLE_BGM].value = true;
        }
        else // Off
        {
            label_Bgm_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
            _toggleOptionType[TOGGLE_BGM].value = false;
        }
    }

    /// <summary>
    /// Does nothing without a SoundManager. Music is switched off only when the cache is SET_ON, so
    /// an unloaded cache (-1) with the toggle off leaves the sound and the label untouched.
    /// </summary>
    public void OnClickedBGMTurnOnOff()
    {
        if (SoundManager.Instance != null)
        {
            if (_toggleOptionType[TOGGLE_BGM].value)
            {
                if (_playerBGM != SET_ON)
                {
                    SoundManager.Instance.SetMusicOnOff(1);

                    // saved player settings
                    _playerBGM = SET_ON;
                    PlayerPrefs.SetInt("BGM", _playerBGM);
                    PlayerPrefs.Save();

                    label_Bgm_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
                }
            }
            else
            {
                if (_playerBGM == SET_ON)
                {
                    SoundManager.Instance.SetMusicOnOff(0);

                    // saved player settings
                    _playerBGM = SET_OFF;
                    PlayerPrefs.SetInt("BGM", _playerBGM);
                    PlayerPrefs.Save();

                    label_Bgm_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
                }
            }
        }
    }

    private void OnSound()
    {
        if (!PlayerPrefs.HasKey("SoundOnOff"))
        {
            _toggleOptionType[TOGGLE_SOUND].value = true; 
            OnClickedSoundTurnOnOff();

            return;
        }

        _playerSound = PlayerPrefs.GetInt("SoundOnOff", -1);

        if (_playerSound == SET_ON)
        {
            label_SoundEffecf_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
            _toggleOptionType[TOGGLE_SOUND].value = true;
        }
        else // Off
        {
            label_SoundEffecf_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
            _toggleOptionType[TOGGLE_SOUND].value = false;
        }
    }

    /// <summary>
    /// Mirrors OnClickedBGMTurnOnOff for sound effects under the "SoundOnOff" key.
    /// </summary>
    public void OnClickedSoundTurnOnOff()
    {
        if (SoundManager.Instance != null)
        {
            if (_toggleOptionType[TOGGLE_SOUND].value)
            {
                if (_playerSound != SET_ON)
                {
                    SoundManager.Instance.SetSoundOnOff(1);

                    // saved player settings
                    _playerSound = SET_ON;
                    PlayerPrefs.SetInt("SoundOnOff", _playerSound);
                    PlayerPrefs.Save();

                    label_SoundEffecf_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
                }
            }
            else
            {
                if (_playerSound == SET_ON)
                {
                    SoundManager.Instance.SetSoundOnOff(0);

                    // saved player settings
                    _playerSound = SET_OFF;
                    PlayerPrefs.SetInt("SoundOnOff", _playerSound);
                    PlayerPrefs.Save();

                    label_SoundEffecf_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
                }
            }
        }
    }

    // 푸쉬 다이얼로그 체크
    public void CheckingPush()
    {
        // Reflects StoveGameListener.PushState: kOn shows the on sprite and On label, kOff hides
        // the sprite and shows Off, and any other state shows "PushSetErr". Without a listener,
        // the on and off sprites are enabled or disabled as components instead of toggling
        // GameObjects. All widgets are reached through the static Instance.
        if( StoveGameListener.Instance != null )
        {
            if (StoveGameListener.Instance.PushState == StoveGameListener.PushStateEnum.kOn)
            { 
                if( Instance.sprite_push_on != null )
                    Instance.sprite_push_on.gameObject.SetActive(true);

                if( Instance.label_PushAllam_OnOff != null )
                    Instance.label_PushAllam_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
            }
            else if (StoveGameListener.Instance.PushState == StoveGameListener.PushStateEnum.kOff)
            {
                if( Instance.sprite_push_on != null )
                    Instance.sprite_push_on.gameObject.SetActive(false);

                if( Instance.label_PushAllam_OnOff != null )
                    Instance.label_PushAllam_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
            }
            else
            {
                if( Instance.label_PushAllam_OnOff != null )
                    Instance.label_PushAllam_OnOff.text = "PushSetErr";
            }
        }
        else
        {
            label_PushAllam_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");

            if( Instance.sprite_push_on != null )
                Instance.sprite_push_on.enabled = false;

            if( Instance.sprite_push_off != null )
                Instance.sprite_push_off.enabled = true;
        }
    }

    // 푸쉬 <온 오프 3.0
    public void OnClickedPushAllamOnOff()
    {
        // Requests the opposite push state from StoveGameListener. The label and sprite are not
        // changed here, so they show the new state only after CheckingPush runs again.
        if( StoveGameListener.Instance != null )
        {
            if (StoveGameListener.Instance.PushState == StoveGameListener.PushStateEnum.kOn)
            { 
                StoveGameListener.Instance.StoveSetPush(StoveGameListener.PushStateEnum.kOff);
            }
            else if (StoveGameListener.Instance.PushState == StoveGameListener.PushStateEnum.kOff)
            {
                StoveGameListener.Instance.StoveSetPush(StoveGameListener.PushStateEnum.kOn);
            }	
            else
            {
                MessageBoxUI.Instance.PushMessageBox("pushSetErr!!");
            }
        }
        else
        {
            label_PushAllam_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
            if( Instance.sprite_push_on != null )
                Instance.sprite_push_on.enabled = false;

            if( Instance.sprite_push_off != null )
                Instance.sprite_push_off.enabled = true;
        }
    }

    #region 국가,언어 설정

    /// <summary>
    /// Rebuilds the picker grid in "country" mode (every CountryTableData row) or "language" mode
    /// (rows with SupportLanguage 1). Each slot is wired to the draggable camera, given its row ID
    /// and pre-checked when it matches the current country or language. The mode is remembered in
    /// _curCountryPopup for the confirm button.
    /// </summary>
    private void CountryGrid( string countryOrlanguage )
    {
        #region 그리드 초기 화
        UIViewport viewPort = draggableCam_Country.GetComponent<UIViewport>();
        // The viewport renders through the camera found among this object's parents.
        viewPort.sourceCamera = GetComponentInParent<Camera>();

        List<Transform> a_list = new List<Transform>();
        for (int i = 0; i < table_Country.transform.childCount; ++i)
        {
            Transform t = table_Country.transform.GetChild(i);
            a_list.Add(t);
        }

        // Children are detached before Destroy because destruction is deferred; otherwise they
        // would still be counted when the table repositions below.
        for (int i = 0; i < a_list.Count; ++i)
        {
            a_list[i].parent = null;
            Destroy(a_list[i].gameObject);
        }
        _listCountrySelectToggle.Clear();

        GameObject countryObj = table_Country.gameObject;
        #endregion

        List<CountryTableData> countryDatas = Table<CountryTableData>.TableList;

        if ( countryOrlanguage.Equals("country"))
        {
            for (int i = 0; i < countryDatas.Count; i++)
            {
                GameObject slotObj = NGUITools.AddChild(countryObj, pref_CountryObj);
                UIDragCamera dragCam = slotObj.GetComponent<UIDragCamera>();
                dragCam.draggableCamera = draggableCam_Country;
                GameOptionSlotRegion slot = slotObj.GetComponent<GameOptionSlotRegion>();
                slot.COUNTRY_ID = countryDatas[i].ID;
                slot.CountrySetting();

                if (slot.COUNTRY_ID.Equals((int)CountryManager.GetCountry()))
                {
                slot._toggleSlot.value = true;
                }
                _listCountrySelectToggle.Add( slot._toggleSlot );
            }
        }

        if (countryOrlanguage.Equals("language"))
        {
            for (int i = 0; i < countryDatas.Count; i++)
            {
                if ( countryDatas[i].SupportLanguage == 1 )
                {
                    GameObject slotObj = NGUITools.AddChild(countryObj, pref_CountryObj);
                    UIDragCamera dragCam = slotObj.GetComponent<UIDragCamera>();
                    dragCam.draggableCamera = draggableCam_Country;
                    GameOptionSlotRegion slot = slotObj.GetComponent<GameOptionSlotRegion>();
                    slot.COUNTRY_ID = countryDatas[i].ID;
                    slot.LanguageSetting();

                    if (slot.COUNTRY_ID.Equals((int)LanguageManager.GetLanguage()))
                    {
                    slot._toggleSlot.value = true;
                    }
                    _listCountrySelectToggle.Add( slot._toggleSlot );
                }
            }
        }

        table_Country.Reposition();
        // Resets the scroll camera to a fixed local position after the table is laid out.
        draggableCam_Country.transform.localPosition = new Vector3(100012f,0f,0f);

        _curCountryPopup = countryOrlanguage;
        }

    /// <summary>
    /// Confirm button of the picker. For a country, if the selected row exists and differs from the
    /// cache, it is saved under "&lt;userID&gt;_CountryType", shown as the icon, applied through
    /// CountryManager and sent to the server. For a language, the per-user key and the caption
    /// change only on a change, while LanguageManager.ChangeLanguage runs whenever the selection
    /// differs from the current language, even without a table row.
    /// </summary>
    public void OnClickedCountryChange()
    {
        MsgBoxClose();

        // _curCountryPopup stays null until CountryGrid first runs, so a confirm before that only
        // closes the boxes.
        if ( _curCountryPopup != null )
        {
            if ( _curCountryPopup.Equals("country"))
            {
                CountryTableData countData = Table<CountryTableData>.GetProperty(_myCountryID);
                if (countData != null)
                {
                    if (_myCountryID != _playerCountry)
                    {
                        PlayerPrefs.SetInt(_userID + PP_COUNTRY_TYPE, _myCountryID);
                        _countryIcon.spriteName = countData.CountryIcon;
                        _playerCountry = _myCountryID;
                        CountryManager.ChangeCountry(_playerCountry);

                        C2S_ChangeCountry countryPacker = new C2S_ChangeCountry();
                        countryPacker.country = _playerCountry;                     
                            
                        CPacket packet = new CPacket();
                        packet.AddBsonPacket<C2S_ChangeCountry>(countryPacker, PacketType.ChangeCountry);
                        ClientSocket.Instance.SendPacket(packet);
                    }
                }
            }
            else if (_curCountryPopup.Equals("language"))
            {
                CountryTableData countData = Table<CountryTableData>.GetProperty(_myCountryID);
                if (countData != null)
                {
                    if (_myCountryID != _playerLanguage)
                    {
                        PlayerPrefs.SetInt(_userID + PP_LANGUAGE_TYPE, _myCountryID);
                        label_playerLanguage.text = countData.Language;
                        _playerLanguage = _myCountryID;
                    }
                }

                if (_myCountryID != (int)LanguageManager.GetLanguage())
                {
                    LanguageManager.ChangeLanguage(_myCountryID);
                }
            }
        } 
    }

    /// <summary>
    /// Closing without confirming resets the pending selection to -1.
    /// </summary>
    public void CountrySettingExit()
    {
        MsgBoxClose();
        _myCountryID = -1;
    }
    #endregion

    // 스테프 태이블 이어씌우기
    public void OnClickedStaff()
    {
        TableStaff();
    }
    // 스테프 태이블이 다 붙은 후에 스테프 롤링 스타트
    private void TableStaff()
    {
        // Rebuilds the staff list the same way CountryGrid rebuilds its grid, then aims the scroll
        // tween at the last row, resets the tween to its start and shows the credit object.
        List<Transform> a_list = new List<Transform>();
        for (int i = 0; i < table_Staff.transform.childCount; ++i)
        {
            Transform t = table_Staff.transform.GetChild(i);
            a_list.Add(t);
        }

        for (int i = 0; i < a_list.Count; ++i)
        {
            a_list[i].parent = null;
            Destroy(a_list[i].gameObject);
        }

        List<StaffTableData> staffDatas = Table<StaffTableData>.TableList;

        if (staffDatas != null)
        {
           
            for (int i = 0; i < staffDatas.Count; i++)
            {
                GameObject slotObj = NGUITools.AddChild(table_Staff, pref_StaffObj);
                GameOptionSlotStaff slot = slotObj.GetComponent<GameOptionSlotStaff>();
                slot.STAFF_ID  = staffDatas[i].ID;
                slot.StaffSetting();
            }
        }

        if (staffDatas != null && staffDatas.Count > 0)
        {
            // The tween target comes from the last row's ShowPosition: e.g. 2000 gives -(2000 -
            // 800) = -1200 on y. An empty or missing table leaves the tween as it was.
            float _tweenValue = staffDatas[staffDatas.Count-1].ShowPosition - 800;
            tweenPos_Staff.to  = new Vector3(0f,-_tweenValue,0.0f);
            tweenPos_Staff.ResetToBeginning();
        }

        if( obj_credit != null && obj_credit.activeSelf == false )
            obj_credit.SetActive(true);
    }

    public void CreditHide()
    {
        if( obj_credit != null && obj_credit.activeSelf == true )
            obj_credit.SetActive(false);
        else
            return;
    }

    public void OnHelpClick()
    {
        // Serializes {"ui_num": 5} with StoveMiniJSON and passes it to StoveSDK.invoke with
        // LAUNCHUI. The guide, coupon, STOVE and register handlers below follow the same pattern
        // and differ only in the ui_num value.
        Dictionary<string, object> _dicInfo = new Dictionary<string, object>();
        _dicInfo.Add("ui_num", 5);
        string _jsonText = StoveMiniJSON.Json.Serialize(_dicInfo);
        
        StoveSDK.invoke(StoveSDK.StoveAPI.LAUNCHUI, _jsonText);
    }

    public void OnGuideClick()
    {
        Dictionary<string, object> _dicInfo = new Dictionary<string, object>();
        _dicInfo.Add("ui_num", 2);
        string _jsonText = StoveMiniJSON.Json.Serialize(_dicInfo);
        StoveSDK.invoke(StoveSDK.StoveAPI.LAUNCHUI, _jsonText);
    }

    public void OnCafeClick()
    {
        // Cafe and news open through GLink rather than StoveSDK.
        GLink.sharedInstance().executeHome();
    }

    public void OnCouponClick()
    {
        Dictionary<string, object> _dicInfo = new Dictionary<string, object>();
        _dicInfo.Add("ui_num", 6);
        string _jsonText = StoveMiniJSON.Json.Serialize(_dicInfo);
        StoveSDK.invoke(StoveSDK.StoveAPI.LAUNCHUI, _jsonText);
    }

    public void OnSTOVEClick()
    {
        Dictionary<string, object> _dicInfo = new Dictionary<string, object>();
        _dicInfo.Add("ui_num", 4);
        string _jsonText = StoveMiniJSON.Json.Serialize(_dicInfo);
        StoveSDK.invoke(StoveSDK.StoveAPI.LAUNCHUI, _jsonText);
    }
    public void OnGameNewsClick()
	{
		GLink.sharedInstance().executeNotice();
	}

	public void OnStoveRegisterClick()
	{
		Dictionary<string, object> _dicInfo = new Dictionary<string, object>();
		_dicInfo.Add("ui_num", 11);
		string _jsonText = StoveMiniJSON.Json.Serialize(_dicInfo);
		StoveSDK.invoke(StoveSDK.StoveAPI.LAUNCHUI, _jsonText);
	}

    public void OnLicenseSite()
    {
        if (!string.IsNullOrEmpty(_urlGoogleLicense))
        {
        }
    }

    /// <summary>
    /// 버전 표기
    /// </summary>
    public void VersionView()
    {
        // label_Version.text must still hold its localized format string with a {0} placeholder.
        // The formatted result replaces that text, so the substitution works once per label;
        // Localization calls this once.
        if (label_Version != null && ClientSocket.Instance)
        {
            label_Version.text = string.Format(label_Version.text, PlatformHelper.Instance.ClientVersion);
        }
        else
        {
            return;
        }
    }

    private void OnRegion()
    {
        // Does nothing until _userID is known. The country icon is taken from CountryManager's
        // current value when it is positive and present in CountryTableData. The language caption
        // is set the same way, but only while this GameObject is active. The cached _playerCountry
        // and _playerLanguage are refreshed either way, and OnClickedCountryChange compares
        // against them.
        if (!string.IsNullOrEmpty(_userID))
        {
            string key = _userID + PP_COUNTRY_TYPE;

            _playerCountry = (int)CountryManager.GetCountry();
            if (0 < _playerCountry)
            {
                CountryTableData countData = Table<CountryTableData>.GetProperty(_playerCountry);
                if (countData != null)
                {
                    _countryIcon.spriteName = countData.CountryIcon;
                }
            }

            key = _userID + PP_LANGUAGE_TYPE;

            _playerLanguage = (int)LanguageManager.GetLanguage();
            if ( gameObject.activeSelf == true && 0 < _playerLanguage)
            {
                CountryTableData countData = Table<CountryTableData>.GetProperty(_playerLanguage);
                if (countData != null)
                {
                    label_playerLanguage.text = countData.Language;
                }
            }
        }
    }

    /// <summary>
    /// Lazy accessor: while no language is cached (0 or less), it fills _userID from the login
    /// result if needed and reruns OnRegion. If _userID is still empty, the cache stays unchanged
    /// and its raw value, -1 initially, is cast to CountryTypeEnum.
    /// </summary>
    public CountryTypeEnum GetLanguage()
    {
        if ( _playerLanguage <= 0 )
        {
            if (string.IsNullOrEmpty(_userID) && ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null)
            {
                _userID = ClientSocket.Instance._loginResult.userID;	
            }
            OnRegion();
        }

        return (CountryTypeEnum)_playerLanguage;
    }

    /// <summary>
    /// Acts only when ClientSocket has _cdnInfo; the coupon button is then shown or hidden to match
    /// _loginResult.ui_coupon, and is left alone otherwise.
    /// </summary>
    private void CheckShowCoupon()
    {
        if( ClientSocket.Instance != null && ClientSocket.Instance._cdnInfo != null )
        {
            bool _bShow = ClientSocket.Instance._loginResult.ui_coupon;
            if ( _bShow == true )
            {
                if(_btnCoupon != null && _btnCoupon.gameObject.activeSelf == false )
                    _btnCoupon.gameObject.SetActive(true);
            }
            else
            {
                if(_btnCoupon != null && _btnCoupon.gameObject.activeSelf == true )
                    _btnCoupon.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    public void ScenarioTutorialReplay()
    {       
        // Shifting right and then left by 2 clears the two lowest tutorial bits and keeps the
        // rest, e.g. 13 (1101) becomes 3 and then 12 (1100).
        ClientSocket.Instance._loginResult.tutorial = ( ClientSocket.Instance._loginResult.tutorial  >> 2 );
        ClientSocket.Instance._loginResult.tutorial = ( ClientSocket.Instance._loginResult.tutorial << 2 );
        ScenarioTutorialManager.Instance.Replay();
        
        // After the replay starts, this window, whichever lobby is active and the top info bar are
        // hidden.
        Hide();
        if ( MainLobbyUI.Instance.gameObject.activeSelf == true )
        {
            MainLobbyUI.Instance.Hide();
        }
        if ( CastleLobbyUI.Instance.gameObject.activeSelf == true )
        {
            CastleLobbyUI.Instance.Hide();
        }
        TopInfoUI.Instance.Hide();
    }

    public void Recv_S2C_Change_Push( CPacket packet )
    {
        if( packet != null )
        {
            S2C_Change_Push recvPacket = packet.GetBsonPacket<S2C_Change_Push>();
        }
    }

    private void Recv_S2C_Coupon(CPacket packet)
    {
    }
}
