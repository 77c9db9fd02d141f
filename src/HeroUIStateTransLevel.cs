/*
 * Handles the hero trans-level screen, where one hero is consumed as material to raise another
 * hero's trans level. The screen is split into stage objects, of which SwitchStage keeps one
 * active. Show opens stage 0, and a successful server reply moves the screen to stage 2.
 * Send_C2S_Hero_TransLevel remembers the two UIDs it sent, and the reply handler registered in
 * Start checks the result against them. On success the handler removes the material hero from the
 * local inventory and updates the base hero. Each failure code maps to a localized message box,
 * and a missing message text falls through to the client-error message.
 */
using UnityEngine;

public class HeroUIStateTransLevel : HeroUIStateBase
{
    /// <summary>
    /// Single live instance; any duplicate destroys itself in Awake.
    /// </summary>
    public static HeroUIStateTransLevel Instance;

    /// <summary>
    /// The values are matched against the server's numeric result. Codes 0 to 8 run in order, and
    /// the two error codes are fixed at 88 and 99.
    /// </summary>
    private enum PacketResultType
    {
        kSuccess = 0,            //동료 진화 성공.
        kNotEnoughMoney,                 //돈 부족.
        kMissingBaseUID,                 //기본 캐릭터를 보낸 UID가 carry와 다름.
        kMissingMaterialUID,             //material 캐릭터를 보낸 UID가 carry와 다름.
        kNotSupportTransLevel,           //캐릭터가 진급 지원 캐릭이 아님.
        kBelowMaxLevel,                  //맥스 레벨을 만족하지 않음.
        kMaxTransLevel,                  //진급 단계 초과.
        kBelowMaxGrade,                  //캐릭터 material을 충족하지 못함.
        kTeamOrPlaceHero,                //파티에 등록되어 있거나 배치 된 캐릭.
        kClientError = 88,               //클라이언트 error.
        kServerError = 99,               //서버 error.
    }

    public HeroUITransLevel _ui;//HerUITransLevel.
    /// <summary>
    /// Stage objects indexed by stage number; SwitchStage keeps at most one of them active.
    /// </summary>
    public GameObject[] _stages;

    private S2C_Hero_TransLevel _packetResult;
    /// <summary>
    /// The UIDs of the last request that passed validation, kept so the reply can be checked
    /// against them. Both are 0 when the last send was rejected.
    /// </summary>
    private int _baseUID = 0;
    private int _materialUID = 0;

    /// <summary>
    /// Index of the active stage, or -1 when none is shown.
    /// </summary>
    private short _stageNum;

    public S2C_Hero_TransLevel packetResult { get { return _packetResult; } }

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
        // Registers the reply handler once, in Start, for every trans-level response.
        PacketManager.Instance.AddPacket(PacketType.Hero_Trans_Level, Recv_S2C_Hero_TransLevel);
    }

    ///////////////////////////////////////////////////////////////////////////
    //override static function.

    public override void Show()
    {
        if (_ui != null && TopInfoUI.Instance != null && HeroUIShareList.Instance != null && HeroUIShareList.Instance._ui != null)
        {
            base.Show();
            _ui.Show();

            // Every opening of the screen starts at stage 0.
            SwitchStage(0);
        }
        else
        {
            // When a dependency is missing, the screen goes back to the info state instead of
            // opening.
            OnClickCancle();
        }
    }

    public override void Hide()
    {
        if (_ui != null && TopInfoUI.Instance != null && HeroUIShareList.Instance != null)
        {
            base.Hide();

            CloseStage();
            TopInfoUI.Instance.Hide();
            HeroUIShareList.Instance.Hide();
            _ui.Hide();
        }
    }

    ///////////////////////////////////////////////////////////////////////////
    //Monobehaviour main  static function.

    public void SwitchStage(short stageNum)
    {
        if ((_ui != null) &&
            (0 <= stageNum) && (stageNum < _stages.Length))
        {
            // Reset first. If the requested slot is null, it stays -1 and SetupStage is not
            // called.
            _stageNum = -1;

            for (short i = 0; i < _stages.Length; i++)
            {
                if (_stages[i] == null)
                {
                    continue;
                }

                if (i == stageNum)
                {
                    if (!_stages[i].activeSelf)
                    {
                        _stages[i].SetActive(true);
                    }

                    _stageNum = i;
                    // SetupStage is called even when the stage was already active, so the stage's
                    // contents are refreshed on every switch.
                    _ui.SetupStage(_stageNum);
                }
                else
                {
                    if (_stages[i].activeSelf)
                    {
                        _stages[i].SetActive(false);
                    }
                }
            }
        }
    }

    public void CloseStage()
    {
        if (0 < _stages.Length)
        {
            for (short i = 0; i < _stages.Length; i++)
            {
                if (_stages[i] == null)
                {
                    continue;
                }

                if (_stages[i].activeSelf)
                {
                    _stages[i].SetActive(false);
                }
            }
        }

        // Set outside the length check, so the stage index is cleared even when there are no
        // stages.
        _stageNum = -1;
    }

    public void Send_C2S_Hero_TransLevel(int base_uid, int material_uid)
    {
        // Cleared before validation, so a rejected request cannot leave the UIDs of an earlier
        // request in place for the reply check.
        _baseUID = 0;
        _materialUID = 0;

        // Both UIDs must be positive and present in the hero inventory; otherwise no packet is
        // sent.
        if ((0 < base_uid) && (0 < material_uid) && (HeroInven.Instance != null)
            && HeroInven.Instance.InfoLists.ContainsKey(base_uid) && HeroInven.Instance.InfoLists.ContainsKey(material_uid))
        {
            _baseUID = base_uid;
            _materialUID = material_uid;

            CPacket packet = new CPacket();
            C2S_Hero_TransLevel msg = new C2S_Hero_TransLevel();
                    msg.uid_base_hero = base_uid;
                    msg.uid_material_hero = material_uid;
            packet.AddBsonPacket(msg, PacketType.Hero_Trans_Level);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
    }

    public void Recv_S2C_Hero_TransLevel(CPacket packet)
    {
        if (packet != null)
        {
            _packetResult = packet.GetBsonPacket<S2C_Hero_TransLevel>();

            string errorMsg = string.Empty;
            if (_packetResult != null)
            {
                switch ((PacketResultType)_packetResult.result)
                {
                    case PacketResultType.kSuccess:

                        if (HeroInven.Instance != null)
                        {
                            // The server echoes the base UID. A mismatch with the UID sent is
                            // reported through the missing-base message instead of changing any
                            // data.
                            if (_baseUID != _packetResult.uid_base_hero)
                            {
                                goto case PacketResultType.kMissingBaseUID;
                            }

                            // The material hero is removed locally before the level change. If it
                            // cannot be removed, the missing-material message is shown and the
                            // base hero is left unchanged.
                            if (!HeroInven.Instance.RemoveHero(_materialUID))
                            {
                                goto case PacketResultType.kMissingMaterialUID;
                            }

                            HeroInven.Instance.SetHeroTransLevel(_baseUID, _packetResult.trans_level);
                            // Stage 2 is the result view shown after a successful promotion.
                            SwitchStage(2);
                        }
                        else
                        {
                            goto case PacketResultType.kClientError;
                        }

                        break;

                    case PacketResultType.kNotEnoughMoney:

                        // Passes this GameObject, the name "BuyGold" and a localized button label
                        // with the gold message.
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevel_NeedGold"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));

                        break;

                    case PacketResultType.kMissingBaseUID:

                        errorMsg = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorNoBaseHero");
                        if (!string.IsNullOrEmpty(errorMsg) && (MessageBoxUI.Instance != null))
                        {
                            MessageBoxUI.Instance.PushMessageBox(errorMsg);
                        }
                        else
                        {
                            // The same pattern repeats in each error case below: when the message
                            // text is empty or there is no message box, control jumps to the
                            // client-error case.
                            goto case PacketResultType.kClientError;
                        }

                        break;

                    case PacketResultType.kMissingMaterialUID:

                        errorMsg = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorNoMaterialHero");
                        if (!string.IsNullOrEmpty(errorMsg) && (MessageBoxUI.Instance != null))
                        {
                            MessageBoxUI.Instance.PushMessageBox(errorMsg);
                        }
                        else
                        {
                            goto case PacketResultType.kClientError;
                        }

                        break;

                    case PacketResultType.kNotSupportTransLevel:

                        errorMsg = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorNotSupport");
                        if (!string.IsNullOrEmpty(errorMsg) && (MessageBoxUI.Instance != null))
                        {
                            MessageBoxUI.Instance.PushMessageBox(errorMsg);
                        }
                        else
                        {
                            goto case PacketResultType.kClientError;
                        }

                        break;

                    case PacketResultType.kBelowMaxLevel:

                        errorMsg = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorRequireLv");
                        if (!string.IsNullOrEmpty(errorMsg) && (MessageBoxUI.Instance != null))
                        {
                            MessageBoxUI.Instance.PushMessageBox(errorMsg);
                        }
                        else
                        {
                            goto case PacketResultType.kClientError;
                        }

                        break;

                    case PacketResultType.kMaxTransLevel:

                        errorMsg = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorMaxTransLv");
                        if (!string.IsNullOrEmpty(errorMsg) && (MessageBoxUI.Instance != null))
                        {
                            MessageBoxUI.Instance.PushMessageBox(errorMsg);
                        }
                        else
                        {
                            goto case PacketResultType.kClientError;
                        }

                        break;

                    case PacketResultType.kBelowMaxGrade:

                        errorMsg = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorReuireGradeMaterial");
                        if (!string.IsNullOrEmpty(errorMsg) && (MessageBoxUI.Instance != null))
                        {
                            MessageBoxUI.Instance.PushMessageBox(errorMsg);
                        }
                        else
                        {
                            goto case PacketResultType.kClientError;
                        }

                        break;

                    case PacketResultType.kTeamOrPlaceHero:

                        errorMsg = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorNoTeamNoPlace");
                        if (!string.IsNullOrEmpty(errorMsg) && (MessageBoxUI.Instance != null))
                        {
                            MessageBoxUI.Instance.PushMessageBox(errorMsg);
                        }
                        else
                        {
                            goto case PacketResultType.kClientError;
                        }

                        break;

                    case PacketResultType.kClientError:

                        // A jump from another case keeps the original result. For example, a base
                        // UID mismatch on a success reply formats the client-error text with code
                        // 0.
                        errorMsg = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorClient");
                        if (!string.IsNullOrEmpty(errorMsg) && (MessageBoxUI.Instance != null))
                        {
                            MessageBoxUI.Instance.PushMessageBox(string.Format(errorMsg, _packetResult.result));
                        }
                        else
                        {
                            if (MessageBoxUI.Instance != null)
                            {
                                // Last fallback when the localized text is empty: shows the raw
                                // code, for example "ERROR CODE : 88".
                                MessageBoxUI.Instance.PushMessageBox(string.Format("ERROR CODE : {0}", _packetResult.result));
                            }
                        }

                        break;

                    case PacketResultType.kServerError:

                        // Results that match no case fall through the switch and show nothing.
                        errorMsg = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorServer");
                        if (!string.IsNullOrEmpty(errorMsg) && (MessageBoxUI.Instance != null))
                        {
                            MessageBoxUI.Instance.PushMessageBox(string.Format(errorMsg, _packetResult.result));
                        }
                        else
                        {
                            if (MessageBoxUI.Instance != null)
                            {
                                MessageBoxUI.Instance.PushMessageBox(string.Format("ERROR CODE : {0}", _packetResult.result));
                            }
                        }

                        break;
                }
            }
        }
    }

    ///////////////////////////////////////////////////////////////////////////
    //NGUI등의 UI접근 Event함수.

    public void OnClickCancle()
    {
        //기본 시트로 전환.
        if ((HeroUIManager.Instance != null) && (TopInfoUI.Instance != null))
        {
            // Returns to the info state. Nothing happens when either the manager or the top bar is
            // missing.
            HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateInfo);
            TopInfoUI.Instance.Hide();
        }
    }
}
