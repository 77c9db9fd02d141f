/*
 * Runs the boss raid battle scene. BossRaidStart finds the camera, party and boss anchors, clears
 * old characters, and spawns heroes from the saved team party and the boss from
 * `_nowDungeonTableData`. It then sets the play time and starts StartBattle, which plays a camera
 * intro and switches everyone to Idle with auto skill. From then on, Update ends the battle when
 * the party is dead, time runs out or the boss is gone, and LateUpdate holds the camera on its
 * anchor. `_nowDungeonTableData` must already be set, as BossRaidInfoUI does, and the TimeCheck
 * ticker here counts down that class's shared raid counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BossRaidManager : MonoBehaviour {

    /// <summary>
    /// Number of anchors looked up, PartyPos0 to PartyPos4; team party slot i is placed on anchor
    /// i.
    /// </summary>
    private const int MaxPartyPos = 5;

    public static BossRaidManager Instance;

    public DungeonModeTableData _nowDungeonTableData;

    // 전용 연출 카메라 Pos
    private string cameraPos = "MainCamPos";

    // 전용 파티 Pos 
    private string partyPosStr = "PartyPos";
    private string bossPosStr = "BossPos";

    /// <summary>
    /// Filled in BossRaidStart before the heroes are created, since CreatePlayerParty reads it by
    /// slot index.
    /// </summary>
    private GameObject[] partyPos = new GameObject[MaxPartyPos]; 

    private Transform _mainCamTrans;
    private Transform _cameraPos;

    /// <summary>
    /// Set after the intro wait in StartBattle; LateUpdate then pins the main camera to the
    /// MainCamPos anchor.
    /// </summary>
    [HideInInspector] public bool _isRaidCameraMove = false;

    [HideInInspector]
    public PvpTeamIsWin _isWin;

    /// <summary>
    /// Assigned by CreateEnemmyParty. It stays null when the monster entry or prefab is missing,
    /// and Update then ends the battle.
    /// </summary>
    private Character _boss;

    /// <summary>
    /// Holds only heroes that were actually spawned; IsPlayerPartyAllDead treats an empty list as
    /// all dead.
    /// </summary>
    public List<HeroCharacter> _playerParty = new List<HeroCharacter>();

    // 보스 레이드 전투 시작 
    [HideInInspector] public bool _isBossRaidStart = false;

    private bool _isPause = false;
    public bool IsPause
    {
        get { return _isPause;}
        set { _isPause = value;}
    }

    /// <summary>
    /// Toggled only by OnToggleTimeScaleUp; SetBossRaidTimeScale turns it into Time.timeScale.
    /// </summary>
    private bool _isTimeScaleUp = false;
    public bool IsTimeScaleUp
    {
        get { return _isTimeScaleUp;}
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

	// Use this for initialization
	void Start () {
        _isBossRaidStart = false;

	}
	
    /// <summary>
    /// Clears the singleton only if it is this instance, so a destroyed duplicate does not remove
    /// the live one.
    /// </summary>
    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

	// Update is called once per frame
	void Update () {

        // 전투 시작할 시 
        if (_isBossRaidStart == true)
        {
            // 난전이 끝났을때
            if(IsPlayerPartyAllDead() == true || (int)BossRaidbattleUI.Instance._playTime <= 0)
            {
                // Ends the battle when the party is wiped or `_playTime` is at or below zero.
                // EndBattle clears `_isBossRaidStart`, so these checks stop after the first hit.
                EndBattle();
            }
            else if(_boss == null || _boss.IsDead == true)
            {
                // Also ends when no boss exists or it has died, which covers the case where
                // CreateEnemmyParty spawned nothing.
                EndBattle();
            }
        }
	}

    /// <summary>
    /// Runs after every Update, so the anchor pose overrides other camera moves in the frame. It
    /// waits while the camera's legacy Animation is playing, so the intro is not cut off.
    /// </summary>
    void LateUpdate()
    {
        // 레이드 카메라 이동
        if (_isBossRaidStart == true &&  _isRaidCameraMove == true && (_mainCamTrans.animation == null || _mainCamTrans.animation.isPlaying == false))
        {
            _mainCamTrans.position = _cameraPos.position;
            _mainCamTrans.rotation = _cameraPos.rotation;
        }
    }

    // Battle 시작
    public void BossRaidStart()
    {
        GlobalTable.PreloadEffect();

        _mainCamTrans = Camera.main.transform;
        // The anchors must be found before CreatePlayerParty, which places heroes on partyPos.
        _cameraPos = GameObject.Find(cameraPos).transform;

        // 파티 위치 
        for (int i = 0; i < MaxPartyPos; i++)
            partyPos[i] = GameObject.Find(string.Format("{0}{1}", partyPosStr, i));

        // Clearing the previous raid's heroes and boss makes the end checks start from this raid
        // only.
        _playerParty.Clear();
        _boss = null;

        BattleManager.Instance.StartBattle(BattleTypeEnum.kBossRaid);
        CharacterManager.Instance.ClearCharacter();

        // 파티 생성
        CreatePlayerParty();
        CreateEnemmyParty();

        // 월드보스 제한 시간
        BossRaidbattleUI.Instance._playTime = Instance._nowDungeonTableData.Play_Time;

        // `_playTime` above comes from the dungeon entry, so `_nowDungeonTableData` must be set
        // before this call. Camera pinning stays off until the intro wait ends.
        _isRaidCameraMove = false;

        StartCoroutine("StartBattle");
    }

    // 전투 시작
    IEnumerator StartBattle()
    {
        yield return new WaitForEndOfFrame();
        Animation ani = _mainCamTrans.GetComponent<Animation>();
        if (ani != null)
        {
            ani.Play("Battle_start_TeamPVP");
        }

        // WaitForSeconds uses scaled time, so with the 2x time scale on, this wait lasts 1.25 real
        // seconds.
        yield return new WaitForSeconds(2.5f);

        _isRaidCameraMove = true;

        // 캐릭터 보이게 하는 작업 
        for (int i = 0; i < _playerParty.Count; i++)
        {
            // Heroes were created in the Wait state; switching to Idle with auto skill on lets
            // them act.
            _playerParty[i].ChangeState(CharacterStateType.eIdle);
            _playerParty[i].SetAutoSkill(true);
        }

        if (_boss != null)
        {
            _boss.ChangeState(CharacterStateType.eIdle);
            _boss.SetAutoSkill(true);
        }

        // Only from here does Update check the end conditions.
        _isBossRaidStart = true;

        BossRaidbattleUI.Instance.Show();
        if (_boss != null)
        {
            _boss._bossHpBar.Show();
            _boss._bossHpBar.SetCharacter(_boss);
        }

        yield break;
    }

    // 플레이어 파티 캐릭터 생성  ( 파티 세팅 )
    void CreatePlayerParty()
    {
        string charResPath = ResourceManager.CharacterPath();
        string filePath = string.Empty;

        GameObject prefab, newObj;

        // Slot index i picks partyPos[i], so the array must not have more entries than
        // MaxPartyPos. Example: {12, 0, 7} spawns heroes on PartyPos0 and PartyPos2 and leaves
        // PartyPos1 empty.
        int[] teamPartyArr = HeroInven.Instance.HeroInvenData.teamBattle_party;

        for (int i = 0; i < teamPartyArr.Length; i++)
        {
            // 빈 파티이면 패스~
            if (teamPartyArr[i] == 0)
                continue;

            GameObject pos = partyPos[i];
           
            HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(teamPartyArr[i]);
           
            if (heroInfo == null)
                continue;

            HeroCharacter hero;

            HeroTableData heroData = Table<HeroTableData>.GetProperty(heroInfo.hero_table_id);


            if (heroData == null)
            {
                continue;
            }


            {
                filePath = charResPath + heroData.DataCode;

                // An equipped costume's prefab replaces the hero's default DataCode prefab path.
                CostumeTableData costumeData = UserInfo.Instance.GetEquipCostume(heroInfo.hero_table_id);
                if (costumeData != null)
                {
                    filePath = ResourceManager.CharacterPath() + costumeData.CostumePrefab;
                }
                //로딩
                prefab = ResourceManager.Instance.RetrieveObject<GameObject>(filePath);

                // A missing prefab skips the hero silently, leaving its slot empty.
                if (prefab != null)
                {
                    // Each hero spawns at its slot anchor with a fixed 90 degree Y rotation; the
                    // anchor's own rotation is not used.
                    newObj = Instantiate(prefab, pos.gameObject.transform.position, Quaternion.Euler(new Vector3(0, 90, 0))) as GameObject;

                    //클래스 생성 & 정보 대입
                    hero = newObj.AddComponent<HeroCharacter>();
                    hero.SetHeroData(heroData, heroInfo, UserInfo.Instance.Guild_Skill.guildBuff);

                    hero._isEnemy = false;

                    _playerParty.Add(hero);

                     CharacterManager.Instance.AddCharacter(hero);

                    // 처음에는 Idle 이 아니라 Wait 상태여야 한다.
                    hero.ChangeState(CharacterStateType.eWait);
                    hero.SetDefaultState(CharacterStateType.eWait);

                    // 파티		
                    hero.CharacterAddEffect(EffectID.kPlayer_mark, true);
                    
                    // 코스튬 입히기
                    hero.SetCostumeData(costumeData);
                }
            }
           
        }

    }
    // 적 캐릭터 생성 ( 몬스터 )
    void CreateEnemmyParty()
    {
        GameObject prefab, newObj;

        // Reads the boss id from `_nowDungeonTableData`, which must be set before BossRaidStart.
        int bossMobID = Instance._nowDungeonTableData.BossMob_ID;

        //임시 몬스터 위치
        GameObject bossPos = GameObject.Find(bossPosStr);

        MonsterTableData monTableData = Table<MonsterTableData>.GetProperty(bossMobID);

        if (monTableData != null)
        {
            string filePath = ResourceManager.CharacterPath() + monTableData.DataCode;
            prefab = ResourceManager.Instance.RetrieveObject<GameObject>(filePath);

            if (prefab != null)
            {
                // Unlike the heroes, the boss takes both position and rotation from the BossPos
                // anchor.
                newObj = Instantiate(prefab, bossPos.transform.position, bossPos.transform.rotation) as GameObject;
                MonsterCharacter monster = newObj.AddComponent<MonsterCharacter>();
                monster._groupID = 101;
                monster._step = 1;
                monster.LoadMonster(bossMobID);
                monster.AppearType = AppearTypeEnum.kNormal;
                monster.AppearNote = new int[1];
                monster.AppearDelay = 0;
                // In Unity's NavMesh avoidance a lower number is more important, so 1 makes other
                // agents steer around the boss.
                monster.GetComponent<NavMeshAgent>().avoidancePriority = 1;

                CharacterManager.Instance.AddCharacter(monster);

                // Only a successful spawn sets `_boss`; otherwise it keeps the null set in
                // BossRaidStart.
                _boss = monster;
                _boss.CharacterAddEffect(EffectID.kBoss_mark, true);
            }
        }
    }

    // 파티가 체력 회복이 필요한 상태인지
    public bool IsPlayerPartyHealNeed(float percent)
    {
        // percent is a fraction of max HP: with 0.5, a living hero at 400 / 1000 = 0.4 makes this
        // true. Dead heroes are skipped.
        if (_playerParty != null && _playerParty.Count > 0)
        {
            for (int i = 0; i < _playerParty.Count; i++)
            {
                if (_playerParty[i].IsDead == true)
                    continue;

                if ((float)_playerParty[i]._hp / (float)_playerParty[i]._maxHp < percent)
                {
                    return true;
                }
            }
        }

        // 이것이 의미하는건 파티원이 없거나 혹은 파티원의 체력이 넉넉하다는 것이다.
        return false;
    }

    // debuff 가 걸려있는 상태인지
    public bool IsCheckPartyDebuff()
    {
        // Dead heroes do not count, and an empty party returns false.
        for (int i = 0; i < _playerParty.Count; i++)
        {
            if (_playerParty[i].IsDead == true)
                continue;

            if (_playerParty[i].IsBuffKind(SkillOptionKind.kDeBuff) == true)
            {
                return true;
            }
        }

        return false;
    }

    // 파티가 모두 다 죽었는지 체크
    private bool IsPlayerPartyAllDead()
    {
        // Null entries count as dead, and an empty party counts as all dead, so Update ends a raid
        // in which no hero spawned.
        for (int i = 0; i < _playerParty.Count; i++)
        {
            if (_playerParty[i] != null && _playerParty[i].IsDead == false)
            {
                return false;
            }
        }

        return true;
    }

    // 전투 종료
    public void EndBattle()
    {
        // Clearing both flags stops Update's end checks and LateUpdate's camera pinning.
        _isBossRaidStart = false;
        _isRaidCameraMove = false;

        BossRaidbattleUI.Instance.Hide();
    }

    public void OnToggleTimeScaleUp()
    {
        _isTimeScaleUp = !_isTimeScaleUp;

        SetBossRaidTimeScale();
    }

    public void SetBossRaidTimeScale()
    {
        // Time.timeScale is global, so 2x also speeds up every scaled WaitForSeconds, including
        // TimeCheck and the BossRaidInfoUI countdowns.
        if (_isTimeScaleUp == true)
        {
            Time.timeScale = 2f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    public void StartTimeCheck()
    {
        // Started and stopped by string name, the form StopTimeCheck can stop. Callers stop before
        // starting so only one ticker runs.
        StartCoroutine("TimeCheck");
    }

    public void StopTimeCheck()
    {
        StopCoroutine("TimeCheck");
    }

    /// <summary>
    /// Every scaled second, lowers each positive counter in `BossRaidInfoUI._worldBossInfo` by one.
    /// A counter stops at zero and never goes negative here, and a null info object is skipped.
    /// </summary>
    IEnumerator TimeCheck()
    {
        while (true)
        {
            if (BossRaidInfoUI.Instance._worldBossInfo != null)
            {
                // 시작 시간 감소
                if (BossRaidInfoUI.Instance._worldBossInfo.season_startTime > 0)
                {
                    BossRaidInfoUI.Instance._worldBossInfo.season_startTime--;
                }

                // 떠난 시간 감소
                if (BossRaidInfoUI.Instance._worldBossInfo.season_endTime > 0)
                {
                    BossRaidInfoUI.Instance._worldBossInfo.season_endTime--;
                }

                // 보상까지 남은 시간
                if (BossRaidInfoUI.Instance._worldBossInfo.reward_time > 0)
                {
                    BossRaidInfoUI.Instance._worldBossInfo.reward_time--;
                }
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
