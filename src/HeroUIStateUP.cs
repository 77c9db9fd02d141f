/*
 * Controls the hero enchant (UP) screen, whose content is split into stages, of which SwitchStage
 * keeps one active. Show opens the UI, the share list and the top bar, and then starts at stage 0.
 * Send_C2S_Hero_Enchant sends a base hero and one material hero, registering its reply handler the
 * first time it is used. The reply handler only stores the decoded result, which other code reads
 * through packetResult.
 */
using UnityEngine;

public class HeroUIStateUP : HeroUIStateBase
{
    /// <summary>
    /// Single live instance; any duplicate destroys itself in Awake.
    /// </summary>
    public static HeroUIStateUP Instance;

    public HeroUIManager _manager;//HeroUIManager.

    public HeroUIUP _ui;//HeroUIUP.
    public HeroUIShare _share;//HeroUIShare.

    public GameObject _infoBar;

    private short _stageNum;

    public GameObject[] _stages;

    private S2C_Hero_Enchant _packetResult;

    /// <summary>
    /// Slot 0 holds the base hero UID and slot 1 the material hero UID from the last valid send.
    /// </summary>
    private int[] _uidHeroCards = new int[2];

    public S2C_Hero_Enchant packetResult { get { return _packetResult; } }

    ///////////////////////////////////////////////////////////////////////////
    //Monobehaviour variative.

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    ///////////////////////////////////////////////////////////////////////////
    //Monobehaviour main static function.

    void Start()
    {
    }

    ///////////////////////////////////////////////////////////////////////////
    //override static function.

    public override void Show()
    {
        if ((_manager != null) && (_ui != null) && (_share != null))
        {
            base.Show();

            _ui.gameObject.SetActive(true);
            HeroUIShareList.Instance.Show();
            HeroUIShare.Instance.Setup();

            // If the top bar is already in the UP state it is just shown; otherwise ChangeState
            // switches it to that state.
            if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kHeroUIUp)
            {
                TopInfoUI.Instance.Show();                
            }
            else
            {
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIUp);
            }

            SwitchStage(0);
        }
    }

    public override void Hide()
    {
        // Hides only while the UI object is active, so a second Hide does nothing.
        if ((_manager != null) && _ui.gameObject.activeSelf && _ui.gameObject.activeSelf)
        {
            base.Hide();

            CloseStage();

            TopInfoUI.Instance.Hide();
            HeroUIShareList.Instance.Hide();

            _ui.gameObject.SetActive(false);
        }
    }

    ///////////////////////////////////////////////////////////////////////////
    //Monobehaviour main  static function.

    private void StageUpdate()
    {
        // Clears the stage index before SwitchStage picks the new stage.
        _stageNum = -1;
    }

    public void SwitchStage(short stageNum)
    {
        // Stage numbers run from 0 to _stages.Length - 1; out-of-range values leave the stages
        // unchanged.
        if (-1 < stageNum && stageNum < _stages.Length)
        {
            StageUpdate();

            for (short i = 0; i < _stages.Length; i++)
            {
                if (i == stageNum)
                {
                    _stageNum = i;

                    // A stage already active is left as is and SetupStage is not sent again.
                    if (_stages[i].activeSelf == false)
                    {
                        _stages[i].SetActive(true);

                        // Unity's SendMessage calls a method named SetupStage on the components of
                        // _ui's GameObject, passing the stage number.
                        _ui.SendMessage("SetupStage", _stageNum);
                    }
                }
                else
                {
                    if (_stages[i].activeSelf == true)
                    {
                        _stages[i].SetActive(false);
                    }
                }
            }
        }
    }

    public void CloseStage()
    {
        
        // Does nothing while the UI is inactive, so the stage index keeps its last value in that
        // case.
        if ((_manager != null) && (_ui.gameObject.activeSelf))
        {
            for (short i = 0; i < _stages.Length; i++)
            {
                if (_stages[i].activeSelf == true)
                {
                    _stages[i].SetActive(false);
                }
            }

            _stageNum = -1;
        }
    }

    public short GetStage()
    {
        // Returns -1 when no stage is shown.
        return _stageNum;
    }
    public void Send_C2S_Hero_Enchant(int baseHero, int materialHero)
    {
        // Both UIDs must exist in the hero inventory; otherwise nothing is sent.
        if (HeroInven.Instance.InfoLists.ContainsKey(baseHero) &&
           HeroInven.Instance.InfoLists.ContainsKey(materialHero))
        {
            _uidHeroCards[0] = baseHero;
            _uidHeroCards[1] = materialHero;

            // The handler is registered lazily, on the first send. The key check keeps it from
            // being added twice.
            if (!PacketManager.Instance._packetEvent.ContainsKey(PacketType.Hero_Enchant))
            {
                PacketManager.Instance.AddPacket(PacketType.Hero_Enchant, Recv_S2C_Hero_Enchant);
            }

            CPacket packet = new CPacket();
            C2S_Hero_Enchant _C2S_Hero_Enchant = new C2S_Hero_Enchant();
            _C2S_Hero_Enchant.base_uid = baseHero;
            // The request takes an array of materials, but this call always sends exactly one.
            _C2S_Hero_Enchant.material_uids = new int[] { materialHero };
            packet.AddBsonPacket(_C2S_Hero_Enchant, PacketType.Hero_Enchant);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
    }

    public void Recv_S2C_Hero_Enchant(CPacket packet)
    {
        if (packet != null)
        {
            // Only stores the decoded reply. A null packet leaves the previous result in place.
            _packetResult = packet.GetBsonPacket<S2C_Hero_Enchant>();
        }
    }
}
