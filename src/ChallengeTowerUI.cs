/*
 * Runs the scrolling challenge tower screen as a singleton. Send_ChallengeInfo stores the opening
 * mode in _initType and requests tower data from the server. Recv_ChallengeInfo then either opens
 * the screen through Show, hiding the screen it came from, or only stores the data. Show builds
 * six reusable floor slots plus top and bottom pieces once, then springs the draggable camera to
 * the player's floor. Update watches the camera's position and calls SlotRefresh, which moves and
 * re-fills the six slots to match the floors in view.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeTowerUI : MonoBehaviour
{

    /// <summary>
    /// Records which screen opened the tower; kNone means the data is only stored and no screen is
    /// opened.
    /// </summary>
    public enum ChallengeInItType
    {
        kNone = -1

        , QuestLobby = 1
        , PvpMode = 2
    }

    #region 싱글톤
    //static instance
    public static ChallengeTowerUI Instance;

    #endregion

    public GameObject _uiObj;
    public UIDraggableCamera _draggableCamera;
    /// <summary>
    /// Cached once in Awake because Update reads it every frame.
    /// </summary>
    private Transform _draggableCameraTrnas;
    public GameObject _viewSlotObj;

    public GameObject _slotObj;
    public GameObject _towerTopObj;
    public GameObject _towerBottomObj;

    /// <summary>
    /// The player's current floor from the server; Show and GotoNowChallengeFloor aim the camera at
    /// it.
    /// </summary>
    public int _challengeFloor = 0;
    private List<ChallengeSlot> challSlotList;

    public UILabel _label_gotoNowFloorBtn;

    /// <summary>
    /// When positive and that floor exists in the table, the next Show opens the ready screen for
    /// that floor instead; it is reset to 0 so this happens only once.
    /// </summary>
    public int returnFloor = 0;

    // ---------- Private members ----------
    private GameObject topSlotObj;
    private GameObject bottomSlotObj;

    public ChallengeInItType _initType = ChallengeInItType.kNone;
    private bool _isFirst = true;

    private ChallengeModeData[] allChallengeData;
    private int nowSlotNum = 0;
    private int maxSlotCount;

    /// <summary>
    /// Layout heights in local units: floor n's slot sits at y = 260 + 212 * (n - 1), so floor 1 is
    /// at 260 and floor 3 at 684.
    /// </summary>
    private float slotTopHeight = 416f;
    private float slotBottomHeight = 260f;
    private float slotHeight = 212f;

    /// <summary>
    /// A pool of six slot objects that SlotRefresh reuses for whichever floors are in view.
    /// </summary>
    private List<GameObject> viewSlotObjList;

    public S2C_ChallengeInfo c_info { get; set; }

    /// <summary>
    /// The camera position last drawn for; Update redraws when the camera moves away from it.
    /// </summary>
    private Vector3 beforeCameraPos = Vector3.zero;
    private int nowViewFloor = 0;
    /// <summary>
    /// True from sending the request until its reply arrives.
    /// </summary>
    public bool isChallengeInfo = false;

    private void Awake()
    {
        //싱글톤 체크
        if (Instance)
        {
            // Keeps the first instance and destroys any later copy.
            Destroy(gameObject);
            return;
        }
        Instance = this;

        // UICamera 붙임
        var cameraList = Camera.allCameras;
        if (cameraList != null)
        {
            for (int i = 0; i < cameraList.Length; ++i)
            {
                if (cameraList[i].name.Equals("UI Camera1"))
                {
                    // Assumes a UIStretch on this object; the first camera named "UI Camera1" is
                    // used until Show swaps in the lobby's camera.
                    GetComponent<UIStretch>().uiCamera = cameraList[i];
                    break;
                }
            }
        }
        _draggableCameraTrnas = _draggableCamera.transform;
        // Starts hidden; Show turns it on.
        gameObject.SetActive(false);
    }

    void Start()
    {
        _uiObj.SetActive(true);
    }

    void Localization()
    {

    }
    public void Show(S2C_ChallengeInfo c_info, ChallengeInItType _initType)
    {
        if (_isFirst)
        {
            _isFirst = false;
            // UICamera 붙임
            var stritch = GetComponent<UIStretch>();
            // Done only on the first Show.
            if (stritch != null && MainLobbyUI.Instance._uiCameara1 != null)
            {
                stritch.uiCamera = MainLobbyUI.Instance._uiCameara1;
                stritch.enabled = true;
            }
            Localization();
        }
        // Resetting both forces the next SlotRefresh to redraw, even if the camera has not moved.
        beforeCameraPos = Vector3.zero;
        nowViewFloor = 0;
        gameObject.SetActive(true);
        this.c_info = c_info;
        this._initType = _initType;

        _challengeFloor = c_info.myfloor;
        if (returnFloor > 0)
        {
            var CData = Table<ChallengeModeData>.GetProperty(returnFloor);
            if (CData != null)
            {
                returnFloor = 0;
                ChallengeTowerUI.Instance.Hide();
                ChallengeTowerReady.Instance.Show(CData);
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kChallengeTowerReady);
                return;
            }
        }
        
        if (challSlotList == null) {
            challSlotList = new List<ChallengeSlot>();
        }


        allChallengeData = Table<ChallengeModeData>.DataList;
        maxSlotCount = Table<GlobalTableData>.GetProperty("ChallengeMaxFloor").Note;
        if (viewSlotObjList == null)
        {
            viewSlotObjList = new List<GameObject>();
            // Six slots are enough because SlotRefresh shows six floors at a time.
            for (int i = 0; i < 6; ++i)
            {
                GameObject o = NGUITools.AddChild(_viewSlotObj, _slotObj);
                viewSlotObjList.Add(o);
            }
        }

       
        if (bottomSlotObj == null)
        {
            bottomSlotObj = NGUITools.AddChild(_viewSlotObj, _towerBottomObj);
            bottomSlotObj.transform.localPosition = Vector3.zero;
        }

        if (topSlotObj == null)
        {
            topSlotObj = NGUITools.AddChild(_viewSlotObj, _towerTopObj);
            // The top piece sits above the last floor: with 100 floors, 212 * 99 + 416 + 260 =
            // 21664.
            topSlotObj.transform.localPosition = Vector3.up * (slotHeight * (maxSlotCount-1) +slotTopHeight + slotBottomHeight);
        }
        
        _label_gotoNowFloorBtn.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ChallengeTowerFloor"), _challengeFloor);

        // This only sets the spring's target; SlotRefresh draws for the camera's current spot, and
        // Update redraws as the spring moves it.
        GotoNowChallengeFloor();
        SlotRefresh();
    }

    void Update()
    {
        if (_draggableCameraTrnas.localPosition != beforeCameraPos)
        {
            SlotRefresh();
        }
    }
    private void SlotRefresh()
    {
        beforeCameraPos = _draggableCameraTrnas.localPosition;
        var pos = beforeCameraPos.y;
        // Finds the lowest floor to show, one floor below the camera: y = 1320 gives (1320 - 260)
        // / 212 = 5, minus 1, so floors 4 to 9 are shown.
        var viewFloor = (int)((pos-slotBottomHeight) / slotHeight)-1;
        // The int cast cuts toward zero, so any y below about 684 ends here and shows floor 1.
        if (viewFloor <= 0)
        {
            viewFloor = 1;
        }
        // Caps the start at the sixth floor from the top, so the six slots end exactly on the last
        // floor.
        if (viewFloor >= maxSlotCount - 5)
        {
            viewFloor = maxSlotCount - 5;
        }
        // Small moves within the same floor do nothing.
        if (viewFloor == nowViewFloor)
            return;

        nowViewFloor = viewFloor;
        for (int i = 0; i<viewSlotObjList.Count; ++i)
        {
            if (viewFloor <= 0)
                continue;
            if (viewFloor > maxSlotCount)
                continue;
            // The slot for floor n gets entry n - 1 of the table list and is placed at that
            // floor's height.
            viewSlotObjList[i].GetComponent<ChallengeSlot>().Init(allChallengeData[viewFloor - 1]);
            viewSlotObjList[i].transform.localPosition = Vector3.up * (slotBottomHeight + slotHeight * (viewFloor - 1));
            ++viewFloor;
        }
    }

    public void GotoNowChallengeFloor()
    {
        // 드래그 되는 것 멈춤
        _draggableCamera.mPressed = false;
        _draggableCamera.currentMomentum = Vector2.zero;

        SpringPosition sp =_draggableCamera.GetComponent<SpringPosition>();
        if (sp == null)
        {
            sp = _draggableCamera.gameObject.AddComponent<SpringPosition>();
        }
        // Floor 10 gives 9 * 212 + 260 = 2168; the result is then clamped to between floor 1 and
        // one floor above the last.
        float yPos = ((_challengeFloor - 1) * slotHeight)+slotBottomHeight;

        if (yPos < slotBottomHeight)
        {
            yPos = slotBottomHeight;
        }
        if (yPos > maxSlotCount * slotHeight + slotBottomHeight)
        {
            yPos = maxSlotCount * slotHeight + slotBottomHeight;
        }
        Vector3 pos = _draggableCamera.transform.localPosition;
        pos.y = yPos;
        sp.worldSpace = false;
        sp.target = pos;
        sp.strength = 13f;
        // Clears any callback left by an earlier spring.
        sp.onFinished = null;

        if (!sp.enabled)
        {
            sp.enabled = true;
        }
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }



    public void Send_ChallengeInfo(ChallengeInItType _initType = ChallengeInItType.kNone)
    {
        isChallengeInfo = true;
        // Registers the reply handler only once.
        if (PacketManager.Instance._packetEvent.ContainsKey(PacketType.Challenge_Info) == false)
        {
            PacketManager.Instance.AddPacket(PacketType.Challenge_Info, Recv_ChallengeInfo);
        }
        var packet = new CPacket();

        C2S_ChallengeInfo txPacket = new C2S_ChallengeInfo();

        // Stored on the singleton because Recv_ChallengeInfo reads it there when the reply comes.
        ChallengeTowerUI.Instance._initType = _initType;

        packet.AddBsonPacket<C2S_ChallengeInfo>(txPacket, PacketType.Challenge_Info);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_ChallengeInfo(CPacket packet)
    {
        isChallengeInfo = false;
        if (packet != null)
        {
            S2C_ChallengeInfo rxPacket = packet.GetBsonPacket<S2C_ChallengeInfo>();
            if (rxPacket.result == 0)
            {
                // With kNone the reply only updates c_info and the screen stays as it is.
                if (ChallengeTowerUI.Instance._initType != ChallengeInItType.kNone)
                {
                    TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kChallengeTowerUI);

                    if (ChallengeTowerUI.Instance._initType == ChallengeInItType.PvpMode)
                    {
                        if (PvpModeUI.Instance.gameObject.activeSelf)
                        {
                            PvpModeUI.Instance.Hide();
                        }
                    }
                    else if (ChallengeTowerUI.Instance._initType == ChallengeInItType.QuestLobby)
                    {
                        if (QuestLobbyUI.Instance.gameObject.activeSelf)
                        {
                            QuestLobbyUI.Instance.Hide();
                        }
                    }
                    ChallengeTowerUI.Instance.Show(rxPacket, ChallengeTowerUI.Instance._initType);
                }
                else
                {
                    ChallengeTowerUI.Instance.c_info = rxPacket;
                }
            }
            else if (rxPacket.result == 1)
            {
                // Result codes 1 and 2 show a message; any other code is only logged.
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ChallengeInfo_Result_1"));
                return;
            }
            else if (rxPacket.result == 2)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ChallengeInfo_Result_2"));
                return;
            }
            else
            {
                Debug.LogError(" result ::: " + rxPacket.result);
                return;
            }
        }
    }
}
