using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs an adventure stage or a challenge tower floor on its battle map. The map holds the heroes'
/// start "StartPos", one object "Step1", "Step2", ... per step whose children are the monsters'
/// places, a "BossPos" in the last step, and a WarpZone at each step's end. The stage's monsters
/// fill the steps' places in order; when a step's monsters are dead the warp takes the party to
/// the next step, and the boss's death clears the quest. The kills, gold and experience gathered
/// go to the server with the clear (or the failure).
/// </summary>
public class QuestManager : MonoBehaviour
{
    public static QuestManager Instance = null;

    public bool IsAuto = false;
    public bool IsAutoRepeat = false;
    public bool IsChallengeAuto = false;
    public bool _tmpIsAuto = false;
    public bool IsTimeScaleUp = false;
    public bool _isSkillTestTimeUp = false;

    public int _currentQuestIdx = 0;
    public int _currentStep = 1;
    public int _clear_Star = 0;
    public int _adv_auto_count = 0;
    public bool _bQuestClear = false;
    public bool isChallengeClear = false;
    public bool _isBossAppearPlay = false;
    public bool _isBossAppearPlaing = false;

    /// <summary>The skill test's dummy places, found on its map.</summary>
    public GameObject[] _skillTestEnemmyPos = new GameObject[6];

    public AdvStageTableData AdvStageData = null;

    QuestState _state = QuestState.kIdle;
    bool _isPause = false;
    BattleTypeEnum _battleType = BattleTypeEnum.kAdvQuest;
    ChallengeModeData _challengeData = null;
    int _challengeIdx = 0;
    float _challengeStartTime = 0f;

    int _getGold = 0;
    int _getExp = 0;
    int _killMonster = 0;
    int _killBoss = 0;
    float _goldRate = 0f;
    float _expRate = 0f;
    Dictionary<int, int> _killMonsterDic = new Dictionary<int, int>();
    List<InstantCoin> _coins = new List<InstantCoin>();
    List<int> _monsterIDs = new List<int>();
    int _bossID = 0;
    int _lastStep = 1;

    public bool IsPause
    {
        get { return _isPause; }
        set { _isPause = value; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        // A wiped party loses the stage, on the time-out's path.
        if (_state == QuestState.kPlaying && PlayerManager.Instance.PlayerHeroAllDead())
        {
            ChallengeTimeOutFail();
            _state = QuestState.kEnd;
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public QuestState GetQuestState()
    {
        return _state;
    }

    public void SetQuestState(QuestState state)
    {
        _state = state;
    }

    public void SetPause(bool isPause)
    {
        _isPause = isPause;
    }

    /// <summary>The exit box's cancel during a tutorial: the quest goes on.</summary>
    public void StopAdvCancelTutorial()
    {
        SetPause(false);
    }

    public string GetQuestName()
    {
        if (_battleType == BattleTypeEnum.kChallengeTower && _challengeData != null)
            return _challengeData.Name;
        return AdvStageData != null ? AdvStageData.StageName : string.Empty;
    }

    #region Start
    void ResetQuest()
    {
        _currentStep = 1;
        _bQuestClear = false;
        isChallengeClear = false;
        _isBossAppearPlay = false;
        _isBossAppearPlaing = false;
        _isPause = false;
        _getGold = 0;
        _getExp = 0;
        _killMonster = 0;
        _killBoss = 0;
        _goldRate = 0f;
        _expRate = 0f;
        _killMonsterDic.Clear();
        _coins.Clear();
        _tmpIsAuto = IsAuto;
    }

    public void StartAdvQuest(int advIdx)
    {
        ResetQuest();
        _battleType = BattleTypeEnum.kAdvQuest;
        _currentQuestIdx = advIdx;
        AdvStageData = Table<AdvStageTableData>.GetProperty(advIdx);
        _clear_Star = AdvStageData.GetClearPoint;
        _monsterIDs = new List<int>(AdvStageData._MonsterInfo);
        _bossID = AdvStageData.MonsterInfo_Boss;
        if (IsAutoRepeat)
            _adv_auto_count++;
        else
            _adv_auto_count = 0;

        StartCoroutine(LoadMap(string.Format("adv_map_{0}", AdvStageData.AreaType)));
    }

    public void StartChallengeTower(int challengeIdx)
    {
        ResetQuest();
        _battleType = BattleTypeEnum.kChallengeTower;
        _challengeIdx = challengeIdx;
        _challengeData = Table<ChallengeModeData>.GetProperty(challengeIdx);
        _monsterIDs = new List<int>();
        foreach (string id in _challengeData.Mob_ID.Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            _monsterIDs.Add(int.Parse(id));
        _bossID = _challengeData.BossMob_ID;
        // The battle screen's clock reads the floor's time limit as the stage's first clear time.
        AdvStageData = new AdvStageTableData();
        AdvStageData.ClearTime_GetPoint1 = _challengeData.ClearTime;

        StartCoroutine(LoadMap(_challengeData.SceneName));
    }

    /// <summary>Loads the battle map, brings the party in and fills the first step.</summary>
    IEnumerator LoadMap(string mapName)
    {
        _state = QuestState.kWaitLoading;
        Main.Instance.loadMapName = mapName;
        Main.Instance.responePosition = "StartPos";

        if (MainLobbyUI.Instance != null)
            MainLobbyUI.Instance.SceneChangeFromLobby();

        CharacterManager.Instance.ClearCharacter();
        AsyncOperation operation = Application.LoadLevelAsync(mapName);
        while (!operation.isDone)
            yield return null;
        yield return new WaitForEndOfFrame();

        _lastStep = 1;
        while (GameObject.Find(string.Format("Step{0}", _lastStep + 1)) != null)
            _lastStep++;

        BattleManager.Instance.StartBattle(_battleType);
        AdvQuestUI.Instance.ShowQuestUIPanel();
        PlayerManager.Instance.CreatePlayerParty();
        PlayerManager.Instance.AllJoinBattle();
        SpawnStep(_currentStep);
        // The party waits until its Start has run; then the battle begins.
        yield return null;

        _challengeStartTime = Time.time;
        _state = QuestState.kPlaying;
        CharacterManager.Instance.SetAllCharacterWaitFree();
        AdvQuestUI.Instance.PlayStartAni();
        if (_battleType == BattleTypeEnum.kChallengeTower)
            AdvQuestUI.Instance.StartPlayChallengeTime();
        else
            AdvQuestUI.Instance.StartPlayTimeCheck();
    }

    /// <summary>The step's places take the next monsters of the stage; the last step also gets the boss.</summary>
    void SpawnStep(int step)
    {
        GameObject stepObj = GameObject.Find(string.Format("Step{0}", step));
        if (stepObj != null)
        {
            for (int i = 0; i < stepObj.transform.childCount && _monsterIDs.Count > 0; ++i)
            {
                SpawnMonster(_monsterIDs[0], stepObj.transform.GetChild(i).position, step, false);
                _monsterIDs.RemoveAt(0);
            }
        }

        if (step == _lastStep && _bossID > 0)
        {
            GameObject bossPos = GameObject.Find("BossPos");
            SpawnMonster(_bossID, bossPos != null ? bossPos.transform.position : Vector3.zero, step, true);
            StartCoroutine(BossAppear());
        }
    }

    public MonsterCharacter SpawnMonster(int monsterID, Vector3 position, int step, bool isBoss)
    {
        MonsterTableData data = Table<MonsterTableData>.GetProperty(monsterID);
        if (data == null)
            return null;

        GameObject prefab = ResourceManager.Instance.RetrieveObject<GameObject>(ResourceManager.CharacterPath() + data.DataCode);
        if (prefab == null)
            return null;

        GameObject obj = (GameObject)Instantiate(prefab, position, Quaternion.identity);
        MonsterCharacter monster = obj.AddComponent<MonsterCharacter>();
        monster._step = step;
        monster._groupID = step;
        monster.LoadMonster(monsterID);
        monster.AppearType = AppearTypeEnum.kNormal;
        monster.AppearNote = new int[0];
        monster._isBoss = isBoss;
        monster._isMonster = !isBoss;
        if (isBoss)
            monster.CharacterAddEffect(EffectID.kBoss_mark, true);
        CharacterManager.Instance.AddCharacter(monster);
        return monster;
    }

    IEnumerator BossAppear()
    {
        _isBossAppearPlay = true;
        _isBossAppearPlaing = true;
        _state = QuestState.kBossAppear;
        yield return new WaitForSeconds(2f);
        _isBossAppearPlaing = false;
        if (_state == QuestState.kBossAppear)
            _state = QuestState.kPlaying;
    }
    #endregion

    #region Steps
    /// <summary>Called by the step's warp zone once its monsters are dead: the party moves on.</summary>
    public void NextPosition()
    {
        if (_state != QuestState.kPlaying || _currentStep >= _lastStep)
            return;

        _currentStep++;
        _state = QuestState.kWarping;

        GameObject stepObj = GameObject.Find(string.Format("Step{0}", _currentStep));
        Character player = PlayerManager.Instance.GetPlayCharacter();
        player._target = null;
        player.MoveSet(stepObj.transform.position);
        player.ChangeState(CharacterStateType.eNextPosition);

        StartCoroutine(WaitWarp());
    }

    IEnumerator WaitWarp()
    {
        while (_state == QuestState.kWarping)
            yield return null;

        PlayerManager.Instance.AllJoinBattle();
        SpawnStep(_currentStep);
    }

    /// <summary>How much of the way to the next step is left, from 1 at the step's start to 0 at its warp.</summary>
    public float NextStepDistanceRatio()
    {
        GameObject from = GameObject.Find(_currentStep == 1 ? "StartPos" : string.Format("Step{0}", _currentStep));
        GameObject to = GameObject.Find(string.Format("Step{0}", _currentStep + 1));
        Character player = PlayerManager.Instance != null ? PlayerManager.Instance.GetPlayCharacter() : null;
        if (from == null || to == null || player == null)
            return 0f;

        float whole = Vector3.Distance(from.transform.position, to.transform.position);
        return whole > 0f ? Mathf.Clamp01(Vector3.Distance(player.transform.position, to.transform.position) / whole) : 0f;
    }

    /// <summary>A monster that calls others: the groups in its AppearNote join its fight.</summary>
    public void OtherMonsterGroupCall(MonsterCharacter caller)
    {
        if (caller.AppearNote == null)
            return;
        for (int i = 0; i < caller.AppearNote.Length; ++i)
        {
            foreach (Character member in CharacterManager.Instance.GetMonsterGroup(caller.AppearNote[i]))
            {
                if (member._target == null)
                    member._target = caller._target;
            }
        }
    }

    /// <summary>
    /// Monsters that wait hidden for the rest of their step (AppearType other than kNormal) come
    /// out once the others of the step are dead.
    /// </summary>
    public void CheckAppearMonsterWithOtherMonsterStepAllDead(MonsterCharacter deadMonster)
    {
        List<Character> step = CharacterManager.Instance.GetCharacters().FindAll(c => c._isEnemy && !c._isPortal && !c.IsDead && c._step == deadMonster._step);
        if (step.Exists(c => !c.IsHide()))
            return;
        foreach (Character hidden in step)
            hidden.ChangeState(CharacterStateType.eShow);
    }
    #endregion

    #region Kills and rewards
    public void KillMonster(int monsterTableID)
    {
        _killMonster++;
        AddKill(monsterTableID);
    }

    public void KillBoss(int monsterTableID)
    {
        _killBoss++;
        AddKill(monsterTableID);
    }

    void AddKill(int monsterTableID)
    {
        int count;
        _killMonsterDic.TryGetValue(monsterTableID, out count);
        _killMonsterDic[monsterTableID] = count + 1;
    }

    public void AddCoin(InstantCoin coin)
    {
        _coins.Add(coin);
    }

    public void GetGold(int gold)
    {
        _getGold += (int)(gold * (1f + _goldRate));
        AdvQuestUI.Instance.SetGetGold(_getGold);
    }

    public void GetExp(int exp)
    {
        _getExp += (int)(exp * (1f + _expRate));
    }

    public void SetGoldRate(float rate)
    {
        _goldRate = rate;
    }

    public void SetExpRate(float rate)
    {
        _expRate = rate;
    }
    #endregion

    #region Speed
    /// <summary>A stage already cleared may be played faster.</summary>
    public bool IsCanUseSpeedUp()
    {
        return _battleType == BattleTypeEnum.kAdvQuest && UserInfo.Instance.UserInfoData.adv_clear_index >= _currentQuestIdx;
    }

    public void OnToggleTimeScaleUp()
    {
        if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
            _isSkillTestTimeUp = !_isSkillTestTimeUp;
        else
            IsTimeScaleUp = !IsTimeScaleUp;
        SetAdvTimeScale();
    }

    public void SetAdvTimeScale()
    {
        Time.timeScale = (IsTimeScaleUp || _isSkillTestTimeUp) ? 2f : 1f;
    }
    #endregion

    #region End
    /// <summary>The boss is dead: the coins still flying are taken and the clear goes to the server.</summary>
    public void CheckClear()
    {
        if (_state == QuestState.kEnd)
            return;

        _state = QuestState.kEnd;
        _bQuestClear = true;
        Time.timeScale = 1f;

        foreach (InstantCoin coin in _coins.ToArray())
        {
            if (coin != null)
                coin.GetGoldImmediate();
        }
        _coins.Clear();

        if (_battleType == BattleTypeEnum.kChallengeTower)
        {
            SendChallengeClear(true);
            StartCoroutine(ChallengeClearSequence());
        }
        else
        {
            SendAdvClear(true);
        }
    }

    /// <summary>The floor's clear shows for a moment before the tower's result.</summary>
    IEnumerator ChallengeClearSequence()
    {
        isChallengeClear = true;
        yield return new WaitForSeconds(1f);
        isChallengeClear = false;
    }

    public void SendAdvQuestFail()
    {
        _state = QuestState.kEnd;
        _bQuestClear = false;
        Time.timeScale = 1f;
        SendAdvClear(false);
    }

    public void SendChallengeFail()
    {
        _state = QuestState.kEnd;
        _bQuestClear = false;
        Time.timeScale = 1f;
        SendChallengeClear(false);
    }

    /// <summary>The tower's time ran out: the floor is lost.</summary>
    public void ChallengeTimeOutFail()
    {
        if (_state == QuestState.kEnd)
            return;
        CharacterManager.Instance.SetAllStop();
        AdvQuestFail.Instance.Show();
    }

    void SendAdvClear(bool isClear)
    {
        C2S_AdvClear send = new C2S_AdvClear();
        send.is_clear = isClear;
        send.getExp = _getExp;
        send.getGold = _getGold;
        send.killMonster = _killMonster;
        send.killBoss = _killBoss;
        send.killMonsterDic = _killMonsterDic;
        send.guild_id = UserInfo.Instance.UserInfoData.guild_id;
        send.clear_star = isClear ? _clear_Star : 0;
        send.portion_uids = System.Array.FindAll(AdvReadyUI.Instance.GetSelectPortion(), portion => portion != 0);
        send.auth_key = QuestStagePanel.Instance.AdvStart.auth_key;

        CPacket packet = new CPacket();
        packet.AddBsonPacket(send, PacketType.Adv_Clear);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    void SendChallengeClear(bool isClear)
    {
        C2S_ChallengeClear send = new C2S_ChallengeClear();
        send.is_clear = isClear;
        send.challengeIdx = _challengeIdx;
        send.auth_key = ChallengeTowerReady.Instance.c_start.auth_key;
        send.clear_time = (int)(Time.time - _challengeStartTime);
        send.teamID = HeroInven.Instance.HeroInvenData.SelectPartyMembers;

        CPacket packet = new CPacket();
        packet.AddBsonPacket(send, PacketType.Challenge_Clear);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }
    #endregion
}
