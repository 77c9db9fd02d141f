/*
 * Runs the in-battle HUD for a town raid. It toggles auto play and double-speed time scale, and
 * passes skill and party-slot presses to PlayerManager. It animates material counters or
 * mission-point labels, and plays a finish sequence before handing off to a result screen. Show
 * resets the per-battle counters, then starts the material count-up coroutine or resets mission
 * points, depending on TownBattleManager's plunder-mission flag. The back button can pause the
 * game through Time.timeScale and an exit box; StopCancel restores the saved scale and stamps a
 * time that debounces the next press. Using a placement hero is a request/reply pair guarded by
 * _waitUseHeroSlot, and GoBack picks a guild, castle-mission or castle-battle route home.
 */
using System.Collections;
using UnityEngine;

public class TownBattleUI : MonoBehaviour
{
    private const int kMaxTownObjectHero = 2;

    /// <summary>
    /// Static handle other code reaches this HUD through; only the first instance to run Awake
    /// assigns it, and later instances leave it unchanged.
    /// </summary>
    public static TownBattleUI Instance;
    public UILabel[] _label_Material;
    public GameObject[] _materialGetEffect;
    public UILabel _label_CountDownTime;
    public GameObject _uiObj;
    public GameObject _townBattleUIObj;
    public TownBattleHeroSlotUI[] _townBattleHeroSlotUI;
    public int _heroSlotUseCount = 0;
    /// <summary>
    /// True between sending a placement-hero request and handling its reply; while set, further
    /// requests are dropped. If no reply ever arrives, it stays set until the next Show clears it.
    /// </summary>
    public bool _waitUseHeroSlot = false;
    /// <summary>
    /// Picks Time.timeScale 2 when true and 1 when false. Show does not reset it, so the choice
    /// carries over between battles until SetShowSpeedUpButton or a toggle reapplies it.
    /// </summary>
    public bool _isSpeedUP = false;
    public GameObject _speedUpButton;
    public GameObject _speedUpButtonEffect;
    public GameObject _positionBuffToolTip;
    public GameObject _prefabBuffToolTip;
    public BattleBuffToolTip _battleBuffToolTipUI;
    public GameObject _guildBuffToolTip;
    public GameObject _prefabGuildBuffUI;
    public GuildBuffToolTip _guildBuffToolTipUI;
    public UISprite[] _stars;
    public TownObjectHpBar _townObjectHpBar;
    public Animation _cloudAnimation;
    public Animation _speedUpButtonAnimation;
    public GameObject _obj_PositionIcon;
    public GameObject _obj_StartPos;
    public GameObject _obj_EndPos;
    public UISprite[] _sprite_Obj_Icon;

    bool _isShowUI;
    public bool IsShowUI { get { return _isShowUI; } }
    public GameObject obj_Guild_Battle_Hero;
    public TownBattleHeroSlotUI[] _guildBattleHeroSlotUI;
    public GameObject _targetEnableMessageObj;
    public UILabel _label_targetEnableMessage;
    /// <summary>
    /// The three six-entry arrays are indexed by town object type minus one. This one holds the
    /// value currently shown during the count-up animation.
    /// </summary>
    int[] _curShowMaterialCount = new int[6];
    /// <summary>
    /// Denominator printed after the slash in each material label.
    /// </summary>
    int[] _totalMaterialCount = new int[6];
    /// <summary>
    /// Target gained amount that the count-up coroutine moves the shown value toward.
    /// </summary>
    int[] _totalGetMaterialCount = new int[6];
    [Header("CastleMission")] public GameObject _obj_Material;
    public GameObject _obj_Castle_Mission;
    public UISprite _sp_mission_place_point_icon;
    public UISprite _sp_mission_total_point_icon;
    public UILabel _label_mission_place_point;
    public UILabel _label_mission_total_point;
    int _totalMissionPoint = 0;

    public UIPanel _autoEffect;
    public Animation _autoButtonAni;
    bool _tempAuto = false;

    [Header("SkillButton")] public SkillButton[] _skillButton;
    public SkillButton _accessorySkillButton;

    public PartyHeroSlot[] _partyHeroSlot;
    /// <summary>
    /// UpdatePartyHeroSlotPosition leaves the slot at this index alone when it flattens the others.
    /// </summary>
    int _selectHeroIdx;
    bool _isHeroPartySlotPositionUpdate;
    /// <summary>
    /// Real time (realtimeSinceStartup) of the last StopCancel. Real time is used so a zero or
    /// doubled timeScale does not distort the 3-second debounce in OnBackButtonClick.
    /// </summary>
    float _stopCancelTime;
    /// <summary>
    /// Time scale captured before a pause prompt so StopCancel can put it back; with speed-up on
    /// this is 2, not 1.
    /// </summary>
    float _saveTimeScale = 1f;
    public Animation _townBattleFinishAni;
    public GameObject _finishObj;
    public GameObject[] _finishStars;
    public GameObject _successImgObj;
    public GameObject _failImgObj;
    public GameObject _revengeSuccessImgObj;
    /// <summary>
    /// Mission points reported per object type, indexed by type minus one. UpdateMissionPointLabel
    /// sums all seven entries to get the running total.
    /// </summary>
    int[] arrGetPoint = new int[7];

    /// <summary>
    /// Every instance sets the speed button to its off clip and hides the finish overlay. Only the
    /// first instance registers itself and hides its GameObject.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;

            // Deactivating here means Unity defers Start until the object is first activated, so
            // the packet handler in Start is registered on the first Show rather than at scene
            // load.
            Hide();
        }

        _speedUpButtonAnimation.Play("off");
        _finishObj.SetActive(false);
    }

    void Start()
    {
        _uiObj.SetActive(true);

        // Ties the server's placement-hero reply to Recv_S2C_Town_Battle_UsePlacementHero, which
        // clears _waitUseHeroSlot.
        PacketManager.Instance.AddPacket(PacketType.Town_Battle_UsePlacementHero, Recv_S2C_Town_Battle_UsePlacementHero);
    }

    /// <summary>
    /// Sets the main left-button flag only when a play character exists; Show clears the same flag
    /// when the HUD opens.
    /// </summary>
    void OnTownBattleMouseDown()
    {
        if (Main.Instance != null && PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
        {
            Main.Instance.onLeftButtonDown = true;
        }
    }

    void Update()
    {
        if (!_isHeroPartySlotPositionUpdate)
        {
            _isHeroPartySlotPositionUpdate = true;
        }
    }

    /// <summary>
    /// Prepares the HUD for a new battle: it clears input and slot-wait state, hides stars and the
    /// HP bar, and rebuilds the buff tooltips. It then zeroes counters and picks mission or
    /// material display from the manager's mode flag.
    /// </summary>
    public void Show()
    {
        Main.Instance.onLeftButtonDown = false;

        gameObject.SetActive(true);

        _townObjectHpBar.Hide();

        _isHeroPartySlotPositionUpdate = false;

        _heroSlotUseCount = 0;
        _waitUseHeroSlot = false;

        // Stars stay hidden until UpdateDestroyCountLabel lights them from the destroyed-object
        // count.
        for (int i = 0; i < _stars.Length; ++i)
        {
            _stars[i].gameObject.SetActive(false);
        }

        if (this._label_mission_place_point != null)
            this._label_mission_place_point.gameObject.SetActive(false);
        if (this._sp_mission_place_point_icon != null)
            this._sp_mission_place_point_icon.gameObject.SetActive(false);

        // The potion buff tooltip is instantiated once and kept; later Shows only refresh it.
        if (_battleBuffToolTipUI == null && _positionBuffToolTip != null && _prefabBuffToolTip != null)
        {
            var go = NGUITools.AddChild(_positionBuffToolTip, _prefabBuffToolTip);
            if (go != null)
                _battleBuffToolTipUI = go.GetComponent<BattleBuffToolTip>();
        }

        if (_battleBuffToolTipUI != null)
        {
            _battleBuffToolTipUI.SetPotionBuff(BattleBuffToolTip.BattleType.kTown);
        }

        // The guild buff tooltip is rebuilt on every Show. Destroy is deferred to the end of the
        // frame, so childCount stays fixed during the loop and each GetChild(i) is still valid.
        if (_guildBuffToolTip != null && _prefabGuildBuffUI != null)
        {
            if (_guildBuffToolTip.transform.childCount > 0)
            {
                var childCount = _guildBuffToolTip.transform.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    Destroy(_guildBuffToolTip.transform.GetChild(i).gameObject);
                }
            }

            var go = NGUITools.AddChild(_guildBuffToolTip, _prefabGuildBuffUI);
            if (go != null)
                _guildBuffToolTipUI = go.GetComponent<GuildBuffToolTip>();
            if (_guildBuffToolTipUI != null)
            {
                _guildBuffToolTipUI.SetPotionBuff(GuildBuffToolTip.BattleType.kTown);
            }
        }

        // Zeroing all three arrays makes the count-up animation start from 0/0 for the new battle.
        for (int i = 0; i < _curShowMaterialCount.Length; i++)
        {
            _curShowMaterialCount[i] = 0;
            _totalMaterialCount[i] = 0;
            _totalGetMaterialCount[i] = 0;
        }
        _targetEnableMessageObj.SetActive(false);
        // Mission mode shows the castle-mission point panel and resets its labels. Otherwise the
        // material panel is shown and the count-up loop runs.
        if (TownBattleManager.Instance.isPlunderMissionMode)
        {
            if (this._obj_Material != null)
                this._obj_Material.gameObject.SetActive(false);
            if (this._obj_Castle_Mission != null)
                this._obj_Castle_Mission.gameObject.SetActive(true);
            InitMissionPoint();
        }
        else
        {
            if (this._obj_Material != null)
                this._obj_Material.gameObject.SetActive(true);
            if (this._obj_Castle_Mission != null)
                this._obj_Castle_Mission.gameObject.SetActive(false);
            StopCoroutine(UpdateMaterialLabel());
            // This loop never ends by itself; Unity stops it when this GameObject is deactivated,
            // for example by Hide.
            StartCoroutine(UpdateMaterialLabel());
        }

        // The accessory skill button starts hidden at the start of each battle.
        if (_accessorySkillButton != null)
            _accessorySkillButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reapplies the stored speed-up state without flipping it, so timeScale and the button visuals
    /// match _isSpeedUP.
    /// </summary>
    public void SetShowSpeedUpButton()
    {
        SetSpeedUpTimeScale();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Flips the manager's auto flag, then mirrors the new value into the effect panel and the
    /// button animation. PlayerManager's auto state is reset in between.
    /// </summary>
    public void OnToggleAuto()
    {
        TownBattleManager.Instance._isAuto = !TownBattleManager.Instance._isAuto;
        _autoEffect.gameObject.SetActive(TownBattleManager.Instance._isAuto);

        PlayerManager.Instance.ResetPlayAuto();

        if (TownBattleManager.Instance._isAuto)
        {
            _autoButtonAni.Play("on");
        }
        else
        {
            _autoButtonAni.Play("off");
        }
    }

    public void OnToggleSpeedUp()
    {
        _isSpeedUP = !_isSpeedUP;
        SetSpeedUpTimeScale();
    }

    /// <summary>
    /// Time.timeScale is global, so it also scales every WaitForSeconds in this class. At 2x the
    /// material counter ticks about every 0.05 real seconds and the target message lasts about 1
    /// second.
    /// </summary>
    void SetSpeedUpTimeScale()
    {
        _speedUpButtonEffect.SetActive(_isSpeedUP);
        Time.timeScale = (_isSpeedUP) ? 2f : 1f;
        if (_isSpeedUP)
        {
            _speedUpButtonAnimation.Play("on");
        }
        else
        {
            _speedUpButtonAnimation.Play("off");
        }
    }

    /// <summary>
    /// Skill buttons pass 1-based slot numbers 1 to 4 to PlayerManager.UseSkill.
    /// </summary>
    public void OnSkill1()
    {
        PlayerManager.Instance.UseSkill(1);
    }

    public void OnSkill2()
    {
        PlayerManager.Instance.UseSkill(2);
    }

    public void OnSkill3()
    {
        PlayerManager.Instance.UseSkill(3);
    }

    public void OnSkill4()
    {
        PlayerManager.Instance.UseSkill(4);
    }

    /// <summary>
    /// Leaves the battle HUD and returns to the screen the battle came from. The guild flag is
    /// checked first, then the plunder-mission flag, and any other battle goes back to the castle
    /// lobby.
    /// </summary>
    public void GoBack()
    {
        Hide();

        // Restores the manager's auto flag from _tempAuto only when that value is true.
        if (_tempAuto)
        {
            TownBattleManager.Instance._isAuto = _tempAuto;
        }

        // Guild route: clears heroes and the result screen, and loads the town lobby. It then
        // reopens the guild and guild battle UIs with the info and enemy panels hidden, and
        // requests fresh guild battle info.
        if (TownBattleManager.Instance.isGuildBattle)
        {
            gameObject.SetActive(false);
            PlayerManager.Instance.ClearHero();
            TownBattleResultUI.Instance.Hide();

            TownInfo.Instance.LoadTownLobby();

            TopInfoUI.Instance.Show();
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildBattleUI);

            GuildUI.Instance.Show();
            GuildUI.Instance.obj_guild_infoUI.SetActive(false);

            GuildBattleUI.Instance.Show();
            GuildBattleUI.Instance.panel_enemy_info.gameObject.SetActive(false);
            GuildBattleUI.Instance.SendGuildBattleInfo();
        }
        else if (TownBattleManager.Instance.isPlunderMissionMode)
        {
            if (PvpModeUI.Instance.IsPvpModeUI) //PVP  플레이중 이전 - 라운지에서 로딩 
            {
                LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kMainLobby);
                CastleMissionEnemyInfoUI.Instance.Hide();
            }
            else
            {
                TownInfo.Instance.LoadCastleMission();
            }

            // The plunder flag is cleared here so the next Show uses material mode unless the flag
            // is set again.
            PlayerManager.Instance.ClearHero();
            TownBattleResultUI.Instance.Hide();
            gameObject.SetActive(false);
            CastleLobbyUI.Instance.Send_C2S_Castle_Mission_Info();
            TownBattleManager.Instance.isPlunderMissionMode = false;
            UserInfo.Instance.SendUserInfo();
        }
        else
        {
            // From the PvP mode UI the main lobby scene is loaded; otherwise the castle lobby is
            // loaded and the top bar is switched to its state.
            if (PvpModeUI.Instance.IsPvpModeUI)
            {
                LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kMainLobby);
                CastleBattleEnemyInfoUI.Instance.Hide();
            }
            else
            {
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
                TownInfo.Instance.LoadCastleLobby();
            }

            // Town battle info and town info are requested again along with user info, so the
            // lobby shows post-battle data.
            TownInfo.Instance.Send_C2S_Town_Battle_Info();
            TownInfo.Instance.Send_C2S_TownInfo();
            PlayerManager.Instance.ClearHero();
            CastleBattleUI.Instance.Hide();
            TownBattleResultUI.Instance.Hide();
            gameObject.SetActive(false);
            UserInfo.Instance.SendUserInfo();
        }
    }

    /// <summary>
    /// Handles the back key in a fixed order, and each step returns before the next: an open chat
    /// window closes first, then a paused exit box is cancelled, then tutorials pause behind an
    /// exit-game prompt. Only after that does the 3-second debounce decide whether to offer
    /// stopping the battle.
    /// </summary>
    public void OnBackButtonClick()
    {
        if (ChattingUI.Instance != null && ChattingUI.Instance.IsShow)
        {
            ChattingUI.Instance.Hide();
            return;
        }

        // An active exit box while time is stopped means a tutorial pause prompt is up, so a
        // second press cancels it and restores the saved scale.
        if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy && Time.timeScale == 0)
        {
            StopCancel();
            return;
        }

        // During a tutorial the game is frozen (timeScale 0). OK goes to OnExitGame on the main
        // object and cancel to StopCancel on the TownBattleManager object.
        if (ScenarioTutorialManager.Instance != null && ScenarioTutorialManager.Instance._isScenarioTutorialPlay == true)
        {
            _saveTimeScale = Time.timeScale;
            Time.timeScale = 0;
            ExitMessageBoxUI.Instance.PushMessageBox(
                InGameSystemMessage.GetPropertyFromLanguage("ExitGame"),
                Main.Instance.gameObject,
                "OnExitGame",
                InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"),
                TownBattleManager.Instance.gameObject,
                "StopCancel",
                InGameMessageTable.GetPropertyFromLanguage("TownBattleStopCancel"));
            return;
        }

        if (TutorialUI.Instance != null)
        {
            if (TutorialUI.Instance.IsPlaying)
            {
                _saveTimeScale = Time.timeScale;
                Time.timeScale = 0;
                ExitMessageBoxUI.Instance.PushMessageBox(
                    InGameSystemMessage.GetPropertyFromLanguage("ExitGame"),
                    Main.Instance.gameObject,
                    "OnExitGame",
                    InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"),
                    TownBattleManager.Instance.gameObject,
                    "StopCancel",
                    InGameMessageTable.GetPropertyFromLanguage("TownBattleStopCancel"));
                return;
            }
        }

        // Presses within 3 real seconds of the last StopCancel only close an open box. For
        // example, after a cancel at t=10 s, a new stop prompt can appear only after t=13 s.
        if (Time.realtimeSinceStartup - _stopCancelTime > 3.0f)
        {
            _saveTimeScale = Time.timeScale;
            // While playing, the stop prompt's wording depends on guild mode. Both variants route
            // OK to StopTownBattle on the manager and cancel to StopCancel on this object. This
            // branch records the scale but does not set it to 0.
            if (TownBattleManager.Instance.State == TownBattleState.kPlaying)
            {
                if (TownBattleManager.Instance.isGuildBattle)
                {
                    ExitMessageBoxUI.Instance.PushMessageBox(
                        InGameMessageTable.GetPropertyFromLanguage("GuildBattleStopQuestion"),
                        TownBattleManager.Instance.gameObject, "StopTownBattle",
                        InGameMessageTable.GetPropertyFromLanguage("TownBattleStopOK"),
                        gameObject, "StopCancel",
                        InGameMessageTable.GetPropertyFromLanguage("TownBattleStopCancel"));
                }
                else
                {
                    ExitMessageBoxUI.Instance.PushMessageBox(
                        InGameMessageTable.GetPropertyFromLanguage("TownBattleStopQuestion"),
                        TownBattleManager.Instance.gameObject, "StopTownBattle",
                        InGameMessageTable.GetPropertyFromLanguage("TownBattleStopOK"),
                        gameObject, "StopCancel",
                        InGameMessageTable.GetPropertyFromLanguage("TownBattleStopCancel"));
                }
            }
            else
            {
                if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy)
                {
                    StopCancel();
                }
            }
        }
        else
        {
            if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy)
            {
                StopCancel();
            }
        }
    }

    /// <summary>
    /// Ends any pause prompt: restores the scale saved when the prompt opened and stamps the
    /// debounce time before hiding the box.
    /// </summary>
    public void StopCancel()
    {
        Time.timeScale = _saveTimeScale;
        _stopCancelTime = Time.realtimeSinceStartup;
        ExitMessageBoxUI.Instance.Hide();
    }

    /// <summary>
    /// Index is used unchecked and must be within _townBattleHeroSlotUI; a null hero is passed
    /// straight to the slot.
    /// </summary>
    public void SetTownBattleHeroSlot(int index, HeroInfo heroInfo)
    {
        _townBattleHeroSlotUI[index].SetHeroInfo(heroInfo);
    }

    /// <summary>
    /// Hides every guild helper slot, and returns early during the scenario tutorial. Otherwise it
    /// fills placement slots from plunder_party[1], putting entry i into slot i. A uid that
    /// HeroInven cannot resolve gives the slot null, and that list must not be longer than the slot
    /// array.
    /// </summary>
    public void InitTownBattleHeroSlot()
    {
        if (_guildBattleHeroSlotUI != null && _guildBattleHeroSlotUI.Length > 0)
        {
            for (int i = 0; i < _guildBattleHeroSlotUI.Length; ++i)
            {
                if (_guildBattleHeroSlotUI[i] != null)
                {
                    _guildBattleHeroSlotUI[i].gameObject.SetActive(false);
                }
            }
        }

        if (ScenarioTutorialManager.Instance._isScenarioTutorialPlay == true)
        {
            return;
        }

        if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData.plunder_party[1].Length > 0)
        {
            for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[1].Length; ++i)
            {
                HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(HeroInven.Instance.HeroInvenData.plunder_party[1][i]);
                if (heroInfo != null)
                {
                    SetTownBattleHeroSlot(i, heroInfo);
                }
                else
                {
                    SetTownBattleHeroSlot(i, null);
                }
            }
        }
    }

    /// <summary>
    /// Shows ally helper heroes from TownBattleSomeoneHero. Guild battles show every non-null ally;
    /// other battles show only allies 0 and 1. Slot index equals ally index, and null allies leave
    /// their slot as InitTownBattleHeroSlot left it.
    /// </summary>
    public void InitGuildBattleHeroSlot()
    {
        // In guild mode any missing data or an empty list hides the helper container. The
        // non-guild branch leaves the container untouched in those cases.
        if (TownBattleManager.Instance.isGuildBattle)
        {
            if (TownInfo.Instance != null && TownInfo.Instance.TownBattleSomeoneHero != null)
            {
                if (TownInfo.Instance.TownBattleSomeoneHero.ally_hero_list != null)
                {
                    if (TownInfo.Instance.TownBattleSomeoneHero.ally_hero_list.Length > 0)
                    {
                        if (obj_Guild_Battle_Hero != null)
                        {
                            obj_Guild_Battle_Hero.gameObject.SetActive(true);
                        }

                        // This loop has no length check against _guildBattleHeroSlotUI, so in
                        // guild battles the ally list must not be longer than the slot array.
                        for (int i = 0; i < TownInfo.Instance.TownBattleSomeoneHero.ally_hero_list.Length; i++)
                        {
                            if (Instance._guildBattleHeroSlotUI[i] != null)
                            {
                                if (TownInfo.Instance.TownBattleSomeoneHero.ally_hero_list[i] != null)
                                {
                                    Instance._guildBattleHeroSlotUI[i].gameObject.SetActive(true);
                                    Instance._guildBattleHeroSlotUI[i].SetHeroInfo(TownInfo.Instance.TownBattleSomeoneHero.ally_hero_list[i]);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (obj_Guild_Battle_Hero != null)
                        {
                            obj_Guild_Battle_Hero.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (obj_Guild_Battle_Hero != null)
                    {
                        obj_Guild_Battle_Hero.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (obj_Guild_Battle_Hero != null)
                {
                    obj_Guild_Battle_Hero.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (TownInfo.Instance != null && TownInfo.Instance.TownBattleSomeoneHero != null)
            {
                if (TownInfo.Instance.TownBattleSomeoneHero.ally_hero_list != null)
                {
                    if (TownInfo.Instance.TownBattleSomeoneHero.ally_hero_list.Length > 0)
                    {
                        if (obj_Guild_Battle_Hero != null)
                        {
                            obj_Guild_Battle_Hero.gameObject.SetActive(true);
                        }

                        //공습나르파 1,2번만
                        int i = 0;
                        if (Instance._guildBattleHeroSlotUI[i] != null)
                        {
                            if (TownInfo.Instance.TownBattleSomeoneHero.ally_hero_list.Length > i)
                            {
                                if (TownInfo.Instance.TownBattleSomeoneHero.ally_hero_list[i] != null)
                                {
                                    Instance._guildBattleHeroSlotUI[i].gameObject.SetActive(true);
                                    Instance._guildBattleHeroSlotUI[i].SetHeroInfo(TownInfo.Instance.TownBattleSomeoneHero.ally_hero_list[i]);
                                }
                            }
                        }

                        i = 1;
                        if (Instance._guildBattleHeroSlotUI[i] != null)
                        {
                            if (TownInfo.Instance.TownBattleSomeoneHero.ally_hero_list.Length > i)
                            {
                                if (TownInfo.Instance.TownBattleSomeoneHero.ally_hero_list[i] != null)
                                {
                                    Instance._guildBattleHeroSlotUI[i].gameObject.SetActive(true);
                                    Instance._guildBattleHeroSlotUI[i].SetHeroInfo(TownInfo.Instance.TownBattleSomeoneHero.ally_hero_list[i]);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the first heroCount party slots and hides the rest. With four slots and heroCount 2,
    /// slots 0 and 1 show and 2 and 3 hide; 0 hides all of them.
    /// </summary>
    public void SetHeroSlotActive(int heroCount)
    {
        for (int i = 0; i < _partyHeroSlot.Length; i++)
        {
            if (i < heroCount)
            {
                _partyHeroSlot[i].gameObject.SetActive(true);
            }
            else
            {
                _partyHeroSlot[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets every slot's local y to 0, keeping its x and z, except the slot at _selectHeroIdx.
    /// </summary>
    public void SetPartyHeroSlotPosition()
    {
        for (int i = 0; i < _partyHeroSlot.Length; i++)
        {
            if (_selectHeroIdx != i)
            {
                _partyHeroSlot[i].gameObject.transform.localPosition = new Vector3(_partyHeroSlot[i].gameObject.transform.localPosition.x, 0f, _partyHeroSlot[i].gameObject.transform.localPosition.z); 
            }
        }
    }

    /// <summary>
    /// Slot 0 always holds the hero being played, so a switch swaps heroes. For example, playing
    /// hero 0 and picking hero 2 from slot 2 puts hero 2 in slot 0 and hero 0 in slot 2.
    /// </summary>
    public void ChangeHeroSlot(int selectIdx, int slotIdx)
    {
        _partyHeroSlot[0].SetHero(PlayerManager.Instance.Heros[selectIdx], selectIdx);
        _partyHeroSlot[slotIdx].SetHero(PlayerManager.Instance.Heros[PlayerManager.Instance.CurPlayCharacterIdx], PlayerManager.Instance.CurPlayCharacterIdx);

        for (int i = 0; i < _partyHeroSlot.Length; i++)
        {
            if (_partyHeroSlot[i].gameObject.activeSelf)
            {
                if (i == 0)
                {
                    _partyHeroSlot[i].ScaleUp();
                }
                else
                {
                    // ChangeCharacter runs only after this loop, so CurPlayCharacterIdx here still
                    // names the outgoing hero, and cooldowns are keyed to it.
                    _partyHeroSlot[i].SetCoolTime(PlayerManager.Instance.CurPlayCharacterIdx);
                }
            }
        }

        PlayerManager.Instance.ChangeCharacter(selectIdx);
    }

    public void HeroSlotEffectHide()
    {
        for (int i = 0; i < _partyHeroSlot.Length; i++)
        {
            _partyHeroSlot[i].HideEffect();
        }
    }

    public void SetPartyHeroSlot(HeroCharacter hero, int heroIdx)
    {
        _partyHeroSlot[heroIdx].SetHero(hero, heroIdx);
    }

    /// <summary>
    /// Looks the hero up by HeroIdx, not by slot position; the range check compares the hero index
    /// with the slot count. An index out of range or not found gives false.
    /// </summary>
    public bool IsPartyHeroWaitCoolTime(int heroIdx)
    {
        if (heroIdx >= 0 && heroIdx < _partyHeroSlot.Length)
        {
            for (int i = 0; i < _partyHeroSlot.Length; i++)
            {
                if (_partyHeroSlot[i].HeroIdx == heroIdx)
                {
                    return _partyHeroSlot[i].IsWaitCoolTime();
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Reads the cooldown of the slot at that position, and gives false for an index out of range
    /// or an empty entry.
    /// </summary>
    public bool IsPartySlotWaitCoolTime(int slotIdx)
    {
        if (slotIdx >= 0 && slotIdx < _partyHeroSlot.Length && _partyHeroSlot[slotIdx] != null)
        {
            return _partyHeroSlot[slotIdx].IsWaitCoolTime();
        }

        return false;
    }

    /// <summary>
    /// Object type values start at 1 and map in order onto the label arrays, so type 1 uses index
    /// 0. The target and denominator update at once, while the numerator keeps the current animated
    /// value until the coroutine catches up.
    /// </summary>
    public void UpdateMaterialLabel(TownObjectTypeEnum objType, int getPoint, int totalPoint)
    {
        // 지금 오브젝트가 정의된 순서대로 _label_Material에 들어가 있다
        int index = (int)objType - 1;

        _totalGetMaterialCount[index] = getPoint;
        _totalMaterialCount[index] = totalPoint;

        _label_Material[index].text = string.Format("{0}/{1}", _curShowMaterialCount[index].ToString("#,##0"), _totalMaterialCount[index].ToString("#,##0"));

        // Turning the effect off and on again replays it on every gain, even if it is still
        // showing; a zero gain plays nothing.
        if (getPoint > 0)
        {
            _materialGetEffect[index].gameObject.SetActive(false);
            _materialGetEffect[index].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clears every per-type point and sets the labels to "0/0" and "0/max", taking max from the
    /// manager's mission data.
    /// </summary>
    public void InitMissionPoint()
    {
        _totalMissionPoint = 0;
        System.Array.Clear(arrGetPoint, 0, arrGetPoint.Length);
        if (_label_mission_place_point != null)
        {
            _label_mission_place_point.text = string.Format("{0}/{1}", 0, 0);
        }

        if (_label_mission_total_point != null)
        {
            _label_mission_total_point.text = string.Format("{0}/{1}", 0, TownBattleManager.Instance.MissionPointData.MaxMissionPoint);
        }

    }

    /// <summary>
    /// Stores the latest points for one object type, then sums all types for the total. If types 1
    /// and 3 reported 40 and 25, the total label reads "65/max", while the place label shows only
    /// the latest type, e.g. "25/totalPoint[2]".
    /// </summary>
    public void UpdateMissionPointLabel(TownObjectTypeEnum objType, int getPoint, int[] totalPoint)
    {
        int totalMaxPoint = 0;
        int index = (int)objType - 1;
        arrGetPoint[index] = getPoint;

        for (int i = 0; i < arrGetPoint.Length; i++)
        {
            totalMaxPoint += arrGetPoint[i];
        }
        _label_mission_place_point.text = string.Format("{0}/{1}", getPoint, totalPoint[index]);
        _label_mission_total_point.text = string.Format("{0}/{1}", totalMaxPoint, TownBattleManager.Instance.MissionPointData.MaxMissionPoint);
    }

    /// <summary>
    /// Every 0.1 scaled seconds, each shown count trailing its target steps up by the largest of
    /// 11111, 1111, 111, 11 or 1 that is smaller than the gap. A gap of 2500 goes +1111, +1111,
    /// +111, +111, five times +11, then +1, which is ten ticks or about 1 second at normal speed.
    /// </summary>
    IEnumerator UpdateMaterialLabel()
    {
        while (true)
        {
            for (int i = 0; i < _curShowMaterialCount.Length; i++)
            {
                // Counts only rise: a target below the shown value is left alone, and only labels
                // that moved are rewritten.
                if (_totalGetMaterialCount[i] > _curShowMaterialCount[i])
                {
                    if (_totalGetMaterialCount[i] - _curShowMaterialCount[i] > 11111)
                    {
                        _curShowMaterialCount[i] += 11111;
                    }
                    else if (_totalGetMaterialCount[i] - _curShowMaterialCount[i] > 1111)
                    {
                        _curShowMaterialCount[i] += 1111;
                    }
                    else if (_totalGetMaterialCount[i] - _curShowMaterialCount[i] > 111)
                    {
                        _curShowMaterialCount[i] += 111;
                    }
                    else if (_totalGetMaterialCount[i] - _curShowMaterialCount[i] > 11)
                    {
                        _curShowMaterialCount[i] += 11;
                    }
                    else if (_totalGetMaterialCount[i] - _curShowMaterialCount[i] > 0)
                    {
                        _curShowMaterialCount[i] += 1;
                    }

                    // The clamp keeps the display from ever passing the target.
                    if (_curShowMaterialCount[i] > _totalGetMaterialCount[i])
                    {
                        _curShowMaterialCount[i] = _totalGetMaterialCount[i];
                    }

                    _label_Material[i].text = string.Format("{0}/{1}", _curShowMaterialCount[i].ToString("#,##0"), _totalMaterialCount[i].ToString("#,##0"));
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Takes whole seconds and splits them into minutes and two-digit seconds for the localized
    /// format; 125 gives 2 and "05". Each update pops the label from 1.5x to normal scale over 0.3
    /// seconds.
    /// </summary>
    public void UpdatePlayTime(int count)
    {
        _label_CountDownTime.gameObject.SetActive(true);
        _label_CountDownTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_TownBattleUI_CountDownTime"), count / 60, (count % 60).ToString("D2"));
        var ts = UITweener.Begin<TweenScale>(_label_CountDownTime.gameObject, 0.3f);
        ts.from = new Vector3(1.5f, 1.5f, 1f);
        ts.to = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Star i lights when the destroyed-object count reaches the
    /// PlunderGet{i+1}StarDestoryObjectCount table value. Each star is tested against its own
    /// threshold, so a table entry must exist for every star.
    /// </summary>
    public void UpdateDestroyCountLabel()
    {
        int objectCount = TownBattleManager.Instance.DestroyObjectCount();
        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i].gameObject.SetActive(objectCount >= Table<GlobalTableData>.GetProperty(string.Format("PlunderGet{0}StarDestoryObjectCount", i + 1)).Note);
        }
    }

    /// <summary>
    /// Binds the character before showing the bar so the bar never opens on a stale target.
    /// </summary>
    public void UpdateTownObjectHpBar(Character chr)
    {
        _townObjectHpBar.SetCharacter(chr);
        _townObjectHpBar.Show();
    }

    public void PlayCloudAni(string aniName)
    {
        _cloudAnimation.Play(aniName);
    }

    public bool IsPlayCloudAni(string aniName)
    {
        return _cloudAnimation.IsPlaying(aniName);
    }

    /// <summary>
    /// Each show re-syncs the auto button's animation with the manager's flag.
    /// </summary>
    public void ShowTownBattleUI()
    {
        _townBattleUIObj.SetActive(true);
        _isShowUI = true;
        if (TownBattleManager.Instance._isAuto)
        {
            _autoButtonAni.Play("on");
        }
        else
        {
            _autoButtonAni.Play("off");
        }
    }

    /// <summary>
    /// Also closes the simple chat overlay when a chat instance exists.
    /// </summary>
    public void HideTownBattleUI()
    {
        _townBattleUIObj.SetActive(false);
        _isShowUI = false;
        if (ChattingUI.Instance != null)
        {
            ChattingUI.Instance.HideSimpleChat();
        }
    }

    public void HeroSlotUIAllClose()
    {
        for (int i = 0; i < _townBattleHeroSlotUI.Length; ++i)
        {
            _townBattleHeroSlotUI[i].SetClose();
        }
    }

    /// <summary>
    /// Sends at most one request at a time; presses while a reply is pending are ignored, and no
    /// local slot changes until the reply arrives.
    /// </summary>
    public void SendTownBattleUsePlacementHero(int hero_uid)
    {
        if (_waitUseHeroSlot == false)
        {
            _waitUseHeroSlot = true;
            CPacket packet = new CPacket();
            C2S_Town_Battle_UsePlacementHero cs = new C2S_Town_Battle_UsePlacementHero();
            cs.hero_uid = hero_uid;
            packet.AddBsonPacket(cs, PacketType.Town_Battle_UsePlacementHero);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
    }

    /// <summary>
    /// The wait flag is cleared first, so any reply re-enables requests. On success the first slot
    /// whose hero uid matches is marked used. Two known failures show their own messages, codes of
    /// 999 and above show a generic error with the code, and any other code is ignored.
    /// </summary>
    void Recv_S2C_Town_Battle_UsePlacementHero(CPacket packet)
    {
        _waitUseHeroSlot = false;
        S2C_Town_Battle_UsePlacementHero sc = packet.GetBsonPacket<S2C_Town_Battle_UsePlacementHero>();

        if (sc.result == (int)TownBattleUsePlacementHero.kSuccess)
        {
            for (int i = 0; i < _townBattleHeroSlotUI.Length; ++i)
            {
                if (_townBattleHeroSlotUI[i]._info != null && _townBattleHeroSlotUI[i]._info.uid == sc.hero_uid)
                {
                    _townBattleHeroSlotUI[i].UseHero();
                    break;
                }
            }
        }
        else if (sc.result == (int)TownBattleUsePlacementHero.kNotEnoughGem)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleUsePlacementHero.kNotEnoughGem"));
        }
        else if (sc.result == (int)TownBattleUsePlacementHero.kMaxUse)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleUsePlacementHero.kMaxUse"));
        }
        else
        {
            if (sc.result >= 999)
            {
                // 개발자만 보는 에러 페킷 처리
                MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), sc.result));
            }
        }
    }

    public void OnAccessorySkillClick()
    {
        PlayerManager.Instance.UseSkillAccessorySkill();
    }

    /// <summary>
    /// Started by name; the coroutine drives the whole end-of-battle hand-off.
    /// </summary>
    public void ShowTownBattleFinish()
    {
        StartCoroutine("PlayTownBattleFinish");
    }

    /// <summary>
    /// Shows the finish overlay with stars and a win or lose image, waits for the clip named for
    /// the star count, and refreshes user info. It then opens the mission result, the bonus item
    /// screen, or the normal result.
    /// </summary>
    IEnumerator PlayTownBattleFinish()
    {
        _finishObj.SetActive(true);

        // 별 갯수에 따라 별을 보여준다
        int starCount = 0;
        // Thresholds are checked from 5 stars down, so the highest one reached wins and none gives
        // 0. If 4 stars need 8 objects and 3 stars need 6, destroying 7 gives 3. A clip named for
        // each count from 0 to 5 must therefore exist.
        if (TownBattleManager.Instance.DestroyObjectCount() >= Table<GlobalTableData>.GetProperty("PlunderGet5StarDestoryObjectCount").Note)
        {
            starCount = 5;
        }
        else if (TownBattleManager.Instance.DestroyObjectCount() >= Table<GlobalTableData>.GetProperty("PlunderGet4StarDestoryObjectCount").Note)
        {
            starCount = 4;
        }
        else if (TownBattleManager.Instance.DestroyObjectCount() >= Table<GlobalTableData>.GetProperty("PlunderGet3StarDestoryObjectCount").Note)
        {
            starCount = 3;
        }
        else if (TownBattleManager.Instance.DestroyObjectCount() >= Table<GlobalTableData>.GetProperty("PlunderGet2StarDestoryObjectCount").Note)
        {
            starCount = 2;
        }
        else if (TownBattleManager.Instance.DestroyObjectCount() >= Table<GlobalTableData>.GetProperty("PlunderGet1StarDestoryObjectCount").Note)
        {
            starCount = 1;
        }

        for (int i = 0; i < _finishStars.Length; i++)
        {
            if (i < starCount)
            {
                _finishStars[i].SetActive(true);
            }
            else
            {
                _finishStars[i].SetActive(false);
            }
        }

        // A revenge win swaps in the revenge image, a normal win shows the regular one, and a loss
        // hides the success image. The fail image is set from the inverse of IsWin.
        if (TownBattleManager.Instance.IsWin())
        {
            if (TownBattleManager.Instance._isRevenge) //복수전 승리
            {
                _successImgObj.SetActive(false);
                _revengeSuccessImgObj.SetActive(true);
            }
            else //일반 승리
            {                
                _revengeSuccessImgObj.SetActive(false);
                _successImgObj.SetActive(TownBattleManager.Instance.IsWin());
            }
        }
        else //패배
        {
            _successImgObj.SetActive(TownBattleManager.Instance.IsWin());
        }

        _failImgObj.SetActive(!TownBattleManager.Instance.IsWin());

        string aniName = string.Format("Result_appaerStar{0}", starCount);
        _townBattleFinishAni.Play(aniName);

        while (_townBattleFinishAni.IsPlaying(aniName))
        {
            yield return new WaitForSeconds(0.1f);
        }

        _finishObj.SetActive(false);

        // Results wait until the user info refresh reports IsUpdate, polling every 0.1 seconds.
        UserInfo.Instance.SendUserInfo();
        while (!UserInfo.Instance.IsUpdate)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (TownBattleManager.Instance.isPlunderMissionMode)
        {
            TownBattleResultUI.Instance.ShowMissionModeResult();
        }
        else
        {
            // A nonzero bonus item id sends the player to the bonus item screen instead of the
            // normal result.
            if (TownBattleManager.Instance._townBattleEnd.bonus_item_id != 0)
            {
                TownBattleBonusItemUI.Instance.Show();
            }
            else
            {
                TownBattleResultUI.Instance.ShowTownBattleResult();
            }
        }
    }

    /// <summary>
    /// Opens chat when a chat instance exists; otherwise it shows an in-preparation message.
    /// </summary>
    public void OnClickChatting()
    {
        if (ChattingUI.Instance != null)
        {
            ChattingUI.Instance.Show();
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("StaticLabel_InPreparation"));
        }
    }

    /// <summary>
    /// Divides the player's distance to town object 5 by the start's distance to it, so the value
    /// falls toward 0 as the player closes in. Values over 0.5 are scaled by 1.2 and capped at 1.
    /// With a total of 100 units, 60 units gives 0.72 and 90 units gives 1.
    /// </summary>
    public float NextStepDistanceRatio()
    {
        float totalDistance = Vector3.Distance(TownPositionInfo.Instance.StartPositionObj.gameObject.transform.position, TownPositionInfo.Instance.TownObjectPositionObj[5].gameObject.transform.position);
        float curDistance = Vector3.Distance(PlayerManager.Instance.GetPlayCharacter().gameObject.transform.position, TownPositionInfo.Instance.TownObjectPositionObj[5].gameObject.transform.position) / totalDistance;

        if (curDistance > 0.5)
        {
            curDistance = curDistance * 1.2f;
        }

        if (curDistance > 1)
        {
            return 1f;
        }
        return curDistance;
    }

    void FixedUpdate()
    {
        if (ScenarioTutorialManager.Instance._isScenarioTutorialPlay == false && TownBattleManager.Instance.State == TownBattleState.kPlaying)
        {
            GameObject targetPositionObj = TownPositionInfo.Instance.StartPositionObj;

            int step = QuestManager.Instance._currentStep;

            float ratio = 0;

            _obj_PositionIcon.transform.localPosition = new Vector3(ratio, _obj_PositionIcon.transform.localPosition.y, _obj_PositionIcon.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Restarting by name gives every new message the full display time even if an earlier one is
    /// still showing.
    /// </summary>
    public void ShowTargetEnableMessage(string message)
    {
        _label_targetEnableMessage.text = message;

        StopCoroutine("ShowTargetEnableMsg");
        StartCoroutine("ShowTargetEnableMsg");
    }

    /// <summary>
    /// The 2 seconds are scaled time, so with speed-up on the message lasts about 1 real second.
    /// </summary>
    IEnumerator ShowTargetEnableMsg()
    {
        _targetEnableMessageObj.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        _targetEnableMessageObj.SetActive(false);
    }

    /// <summary>
    /// Only GameObject names change here. Buttons first get SkillButton1 to SkillButtonN in array
    /// order. Then, if the play character is a HeroCharacter with a skill order list, each button
    /// whose skill is in that list is renamed SkillButton{skill_idx}.
    /// </summary>
    public void RepositionSkillButton()
    {
        for (int i = 0; i < _skillButton.Length; ++i)
        {
            _skillButton[i].name = string.Format("SkillButton{0}", i + 1);
        }

        if (HeroInven.Instance != null && HeroInven.Instance.HeroSkillList != null)
        {
            var chr = PlayerManager.Instance.GetPlayCharacter() as HeroCharacter;
            if (chr != null)
            {
                SkillOrderList list = HeroInven.Instance.HeroSkillList.GetSkillOrderList(chr.Data.ID);
                if (list != null)
                {
                    for (int i = 0; i < _skillButton.Length; ++i)
                    {
                        if (_skillButton[i]._skillData != null)
                        {
                            SkillOrderInfo info = list.GetSkillInfo(_skillButton[i]._skillData.ID);
                            if (info != null)
                            {
                                _skillButton[i].name = string.Format("SkillButton{0}", info.skill_idx);
                            }
                        }
                    }
                }
            }
        }
    }
}
