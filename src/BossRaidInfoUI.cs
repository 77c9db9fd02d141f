/*
 * Shows the world boss raid panel: the boss's attribute, name, description and skill slots, the
 * player's rank and damage figures, and two countdowns with progress bars. Send_WoardBossRaidInfo
 * prepares `_worldBossInfo` and the dungeon entry in BossRaidManager, then calls Show;
 * Recv_WoardBossRaidInfo does the same from a server packet. Show reads that state and starts the
 * bossTimeCheck and rewardTimeCheck coroutines. These redraw once a second from counters that
 * BossRaidManager's TimeCheck decrements in the same object. When a countdown drops below zero,
 * its coroutine requests the data again and the cycle restarts.
 */
using UnityEngine;
using System.Collections;
using System;

public class BossRaidInfoUI : MonoBehaviour
{
    /// <summary>
    /// Singleton set by the first instance's Awake; later instances destroy themselves. Other code,
    /// including BossRaidManager.TimeCheck, reaches `_worldBossInfo` through it.
    /// </summary>
    public static BossRaidInfoUI Instance;

    public GameObject _uiObj;

    /// <summary>
    /// Shared raid state. Show and the two countdown coroutines read it, BossRaidManager.TimeCheck
    /// decrements its season and reward counters once a second, and a null value makes Show request
    /// the data first.
    /// </summary>
    public S2C_WorldBossRaidInfo _worldBossInfo;

    /// <summary>
    /// Records which screen opened this panel, so that PvpModeUI or QuestLobbyUI is hidden when the
    /// data arrives; kNone hides neither.
    /// </summary>
    public enum BossInitType
    {
        kNone = -1,
        QuestLobby = 1,
        PvpMode = 2,
    }
    public BossInitType _initType;

    public enum BossType
    {
        WoardBoss,
        NormalBoss,
    }
    public BossType _bossType;

    /// <summary>
    /// Localization writes indices 0 and 1, so the array needs at least two labels.
    /// </summary>
    public UILabel[] _txt_TypeButton;

    // Boss정보
    
    // 보스속성
    public UISprite _spr_BossAttribute;
    // 보스이미지
    public UISprite _spr_BossImg;
    // 보스이름
    public UILabel _label_BossName;
    // 등장남은시간
    public UILabel _label_BossEndTime;
    // 등장남은시간 Bar
    public UIProgressBar _bar_BossEndTime;

    // 나의 랭킹
    public UILabel _txt_MyRank;
    public UILabel _label_MyRank;
    public UILabel _label_MyRank_Per;
    // 최고피해
    public UILabel _txt_Best_Damage;
    public UILabel _label_Best_Damage;
    // 주간참가횟수
    public UILabel _txt_WeeklyJoin;
    public UILabel _label_WeeklyJoin;
    // 오늘최고피해
    public UILabel _txt_Daily_BestDamage;
    public UILabel _label_Daily_BestDamage;

    // 보스정보
    public UILabel _label_BossInfo;
    // 스킬 정보
    public SkillInfoSlot[] _bossSkillInfo;

    // 보상남은시간
    public UILabel _txt_RewardGetTime;
    public UILabel _label_RewardGetTime;
    public UIProgressBar _bar_RewardGetTime;
    // 보상목록
    public UILabel _txt_RewardList;

    // 제작
    public UILabel _label_CreateButton;
    // 랭킹
    public UILabel _label_RankButton;
    // 도전준비
    public UILabel _label_ReadyButton;

    /// <summary>
    /// Chooses which counter bossTimeCheck reads: true uses season_startTime, false uses
    /// season_endTime. OnClickReady also requires it to be true before opening the ready screen.
    /// </summary>
    private bool _isSeasonStart = false;

    /// <summary>
    /// Raised by Send_WoardBossRaidInfo and cleared by Recv_WoardBossRaidInfo, so it is true while
    /// a request is outstanding.
    /// </summary>
    public bool isBossRaidInfo = false;
    /// <summary>
    /// When true, a successful Recv_WoardBossRaidInfo pushes a message box after redrawing the
    /// panel.
    /// </summary>
    public bool isRefresh = false;

    /// <summary>
    /// The singleton deactivates itself at once so the panel stays hidden until Show. Unity runs
    /// Start only once the object is first active, so Start waits for that first Show.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            this.gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Runs on the first activation only; Hide later turns off the whole GameObject rather than
        // this child.
        _uiObj.SetActive(true);
       
    }

    /// <summary>
    /// Each is rebuilt on every tick of its coroutine, bossTimeCheck and rewardTimeCheck
    /// respectively.
    /// </summary>
    System.Text.StringBuilder bossSB = null;
    System.Text.StringBuilder rewardSB = null;

    /// <summary>
    /// Makes Show call Localization only once, on its first full pass.
    /// </summary>
    bool isFirst = true;
    /// <summary>
    /// Writes fixed label texts; the time unit words in the countdowns come from InGameMessageTable
    /// instead.
    /// </summary>
    void Localization()
    {
        _txt_TypeButton[0].text = "월드 보스";
        _txt_TypeButton[1].text = "일반 보스";

        _txt_MyRank.text = "나의 랭킹";
        _txt_Best_Damage.text = "최고피해";
        _txt_WeeklyJoin.text = "주간 참가횟수";
        _txt_Daily_BestDamage.text = "오늘 최고피해";

        _txt_RewardGetTime.text = "주간 보상까지";
        _txt_RewardList.text = "보상 목록";

        _label_CreateButton.text = "제작";
        _label_RankButton.text = "랭킹";
        _label_ReadyButton.text = "도전 준비";
    }

    public void Show()
    {
        // Without data, this requests it and returns. Send_WoardBossRaidInfo fills
        // `_worldBossInfo` and calls Show again, which then passes this check.
        if(_worldBossInfo == null)
        {
            Send_WoardBossRaidInfo( _initType );
            return;
        }

        #region 월드보스 
        
        // The dungeon entry is looked up from `_worldBossInfo.bossID`; without it the panel is
        // hidden instead of drawn.
        if (BossRaidManager.Instance._nowDungeonTableData == null)
        {
            Hide();
            return;
        }

        if (isFirst == true)
        {
            isFirst = false;
            Localization();
        }

        // Must come before the StartCoroutine calls below, because Unity cannot start a coroutine
        // on an inactive GameObject.
        this.gameObject.SetActive(true);

        // 보스속성
        AttributeTableData attTalbeData = Table<AttributeTableData>.GetProperty(BossRaidManager.Instance._nowDungeonTableData.Enemy_AttributeID);
        // A missing attribute entry leaves the previous sprite in place.
        if (attTalbeData != null)
        {
            _spr_BossAttribute.spriteName = attTalbeData.IconID;
        }
        // 보스이름
        _label_BossName.text = BossRaidManager.Instance._nowDungeonTableData.Name;
        // 등장남은시간
        StopCoroutine("bossTimeCheck");
        _label_BossEndTime.text = string.Empty;
        // A positive season_startTime takes priority over season_endTime. The string-based
        // StopCoroutine just above matches the string-based StartCoroutine, so only one boss
        // countdown runs. If both values are zero or below, the bar is full and a fixed waiting
        // text is shown.
        if (_worldBossInfo.season_startTime > 0)
        {
            _isSeasonStart = true;
            StartCoroutine("bossTimeCheck");
        }
        else if (_worldBossInfo.season_endTime > 0)
        {
            _isSeasonStart = false;
            StartCoroutine("bossTimeCheck");
        }
        else
        {
            _bar_BossEndTime.value = 1f;
            _label_BossEndTime.text = "준비중 입니다.";
        }

        // 보스정보
        _label_BossInfo.text = BossRaidManager.Instance._nowDungeonTableData.BossScript;
        // 스킬 정보
        MonsterTableData monTableData = Table<MonsterTableData>.GetProperty(BossRaidManager.Instance._nowDungeonTableData.BossMob_ID);
        if (monTableData != null)
        {
            // Slot i shows SkillID[i] only if that entry exists and is positive. Example: with
            // four slots and a two-entry SkillID whose second entry is 0, only slot 0 is filled
            // and slots 1 to 3 are emptied.
            for (int i = 0; i < _bossSkillInfo.Length; i++)
            {
                if (monTableData.SkillID.Length > i && monTableData.SkillID[i] > 0)
                {
                    SkillInfoTableData skillTableData = Table<SkillInfoTableData>.GetProperty(monTableData.SkillID[i]);
                    _bossSkillInfo[i].SetSkillInfo(skillTableData);
                }
                else
                {
                    _bossSkillInfo[i].SetEmpty();
                }
            }
        }
        else
        {
            for (int i = 0; i < _bossSkillInfo.Length; i++)
            {
                _bossSkillInfo[i].SetEmpty();
            }
        }

        // 나의 랭킹
        _label_MyRank.text = string.Format("{0}위", _worldBossInfo.rank);
        // rank_per is divided by 100, capped at 100 and shown with two decimals. For example, 9980
        // gives 99.8 and the label (99.80%).
        float rankPerA = (float)_worldBossInfo.rank_per / 100f;
        if(rankPerA > 100f)
        {
            rankPerA = 100f;
        }
        // The "#,###" format used for the damage labels below adds group separators, so 10000000
        // shows as 10,000,000. A value of 0 shows as an empty string.
        _label_MyRank_Per.text = string.Format("({0}%)", rankPerA.ToString("N2"));
        // 최고피해
        _label_Best_Damage.text = _worldBossInfo.my_bestDamage.ToString("#,###");
        // 주간참가횟수
        _label_WeeklyJoin.text = _worldBossInfo.weekly_joincount.ToString();
        // 오늘최고피해
        _label_Daily_BestDamage.text = _worldBossInfo.daily_bestDamage.ToString("#,###"); ;

        // 보상까지 남은 시간
        if (_worldBossInfo.reward_time > 0)
        {
            // Restarted rather than only started, so repeated Show calls keep a single reward
            // countdown.
            StopCoroutine("rewardTimeCheck");
            StartCoroutine("rewardTimeCheck");
        }
        else
        {
            // Stopped here too, so a countdown left over from earlier data cannot overwrite the
            // fixed text set below.
            StopCoroutine("rewardTimeCheck");
            _bar_RewardGetTime.value = 1f;
            _label_RewardGetTime.text = "정산중입니다.";
        }

        #endregion

    }

    /// <summary>
    /// Deactivating the GameObject also stops every coroutine on this component, including both
    /// countdowns.
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    // 도전 준비 버튼 클릭
    public void OnClickReady()
    {
        // 월드보스
        if ( (_worldBossInfo.season_startTime > 0) && _isSeasonStart == true)
        {
            // Reached only while season_startTime is positive and the boss countdown is reading
            // that counter.
            BossRaidReadyUI.Instance.Show();
        }
    }

    #region 월드보스 정보 요청 패킷

    /// <summary>
    /// Callers may omit the argument; `_initType` then becomes kNone and no previous screen is
    /// hidden.
    /// </summary>
    public void Send_WoardBossRaidInfo( BossInitType _initType = BossInitType.kNone)
    {
        isBossRaidInfo = true;

        // The ContainsKey check registers the receive handler only once, however often this is
        // called.
        if (!PacketManager.Instance._packetEvent.ContainsKey(PacketType.WoarldBossRaid_Info))
        {
            PacketManager.Instance.AddPacket(PacketType.WoarldBossRaid_Info, new EventHandler(Recv_WoardBossRaidInfo));
        }

        // An open message box is closed before the panel changes.
        if (MessageBoxUI.Instance.gameObject.activeSelf)
        {
            MessageBoxUI.Instance.OnCloseButtonClick();
        }

        CPacket msg = new CPacket();
        var data = new C2S_WorldBossRaidInfo();

        // The parameter hides the field of the same name, so the field is written through
        // Instance.
        Instance._initType = _initType;

        // 이전 UI가 꺼지는지를 확인
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kBossRaidInfoUI);
        // Hides only the screen matching `_initType`, and only if that screen is currently active.
        if (Instance._initType == BossInitType.PvpMode &&
            PvpModeUI.Instance.gameObject.activeSelf)
        {
            PvpModeUI.Instance.Hide();
        }
        else if (Instance._initType == BossInitType.QuestLobby &&
            QuestLobbyUI.Instance.gameObject.activeSelf)
        {
            QuestLobbyUI.Instance.Hide();
        }

        // `_worldBossInfo` is built here with fixed field values. Show takes the season_startTime
        // branch because that field is set to a positive value below.
        _worldBossInfo = new S2C_WorldBossRaidInfo();
        _worldBossInfo.bossID = 1001;
        _worldBossInfo.daily_bestDamage = 10000000;
        _worldBossInfo.my_bestDamage = 10000000;
        _worldBossInfo.rank = 1000;
        _worldBossInfo.rank_per = 9980;
        _worldBossInfo.result = 0;

        // With these values the boss bar starts at 20000 / 604800 ≈ 0.033 and the reward bar at
        // 50000 / 604800 ≈ 0.083.
        _worldBossInfo.reward_time = 50000;
        _worldBossInfo.reward_maxTime = 604800;
        _worldBossInfo.season_startTime = 20000;
        _worldBossInfo.season_maxStartTime = 604800;

        _worldBossInfo.weekly_joincount = 50;

        // Stopping before starting keeps a single TimeCheck ticker; two tickers would take two
        // seconds off the counters each second.
        BossRaidManager.Instance.StopTimeCheck();
        BossRaidManager.Instance.StartTimeCheck();
        // Show reads this entry, so it must be set before the call below.
        BossRaidManager.Instance._nowDungeonTableData = Table<DungeonModeTableData>.GetProperty(_worldBossInfo.bossID);

       

        Show();
    }

    public void Recv_WoardBossRaidInfo(CPacket packet)
    {
        isBossRaidInfo = false;

        // A null packet changes nothing apart from clearing isBossRaidInfo.
        if (packet != null)
        {
            _worldBossInfo = packet.GetBsonPacket<S2C_WorldBossRaidInfo>();
            // Only the success result redraws the panel, and it restarts the shared ticker first.
            if (_worldBossInfo.result == (int)WorldBossInfoResult.Success)
            {
                BossRaidManager.Instance.StopTimeCheck();
                BossRaidManager.Instance.StartTimeCheck();

                BossRaidManager.Instance._nowDungeonTableData = Table<DungeonModeTableData>.GetProperty(_worldBossInfo.bossID);
                // If bossID has no dungeon entry, the method returns with the ticker already
                // restarted and the panel left as it was.
                if (BossRaidManager.Instance._nowDungeonTableData == null)
                {
                    return;
                }

                // 이전 UI가 꺼지는지를 확인
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kBossRaidInfoUI);
                if (Instance._initType == BossInitType.PvpMode &&
                    PvpModeUI.Instance.gameObject.activeSelf)
                {
                    PvpModeUI.Instance.Hide();
                }
                else if (Instance._initType == BossInitType.QuestLobby&&
                    QuestLobbyUI.Instance.gameObject.activeSelf)
                {
                    QuestLobbyUI.Instance.Hide();
                }

                Show();

                // The refresh notice appears only after Show has redrawn the panel.
                if (isRefresh == true)
                {
                    MessageBoxUI.Instance.PushMessageBox("보스 정보가 갱신되었습니다.");
                }

                return;
            }
            else if (_worldBossInfo.result == (int)WorldBossInfoResult.NowRaid)
            {
                // NowRaid and any other result only stop the ticker; the panel is not redrawn.
                BossRaidManager.Instance.StopTimeCheck();
                return;
            }
            else
            {
                BossRaidManager.Instance.StopTimeCheck();
                return;
            }
        }
    }

    #endregion

    /// <summary>
    /// Redraws the boss countdown once a second from the counter chosen by `_isSeasonStart`,
    /// without decrementing it. Example: 90061 seconds is 1 day, 1 hour, 1 minute and 1 second, and
    /// renders as 01, 01 and 01 with their day, hour and minute words. Seconds appear only when
    /// days, hours and minutes are all zero.
    /// </summary>
    IEnumerator bossTimeCheck()
    {
        while (true)
        {
            TimeSpan ts;
            if(_isSeasonStart == true)
            {
                ts = TimeSpan.FromSeconds(_worldBossInfo.season_startTime);
            }   
            else
            {
                ts = TimeSpan.FromSeconds(_worldBossInfo.season_endTime);
            }

            // Refreshes only once the whole span is negative; at exactly zero the loop keeps
            // ticking.
            if(ts.Days <= 0 && ts.Hours <= 0 && ts.Minutes <= 0 && ts.Seconds < 0)
            {
                Send_WoardBossRaidInfo( _initType );
                yield break;
            }

            bossSB = new System.Text.StringBuilder();
            if (ts.Days > 0)
            {
                bossSB.AppendFormat("{0}{1}", ts.Days.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Day"));
            }
            if (ts.Hours > 0)
            {
                if (ts.Days > 0)
                {
                    bossSB.Append(" ");
                }

                bossSB.AppendFormat("{0}{1}", ts.Hours.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Hour"));
            }
            if (ts.Minutes > 0)
            {
                if (ts.Minutes > 0)
                {
                    bossSB.Append(" ");
                }
                bossSB.AppendFormat("{0}{1}", ts.Minutes.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Minute"));
            }
            if (ts.Days <= 0 && ts.Hours <= 0 && ts.Minutes <= 0 && ts.Seconds > 0)
            {
                bossSB.AppendFormat("{0}{1}", ts.Seconds.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second"));
            }

            if (_isSeasonStart == true)
            {
                // Bar fill is remaining time over maximum, e.g. 20000 / 604800 ≈ 0.033. The
                // end-time branch divides by season_maxEndTime instead.
                _bar_BossEndTime.value = (float)_worldBossInfo.season_startTime / (float)_worldBossInfo.season_maxStartTime;
                
                bossSB.AppendFormat(" 후 도망");
            }
            else
            {
                _bar_BossEndTime.value = (float)_worldBossInfo.season_endTime / (float)_worldBossInfo.season_maxEndTime;

                bossSB.AppendFormat(" 후 등장");
            }

            _label_BossEndTime.text = bossSB.ToString();

            // WaitForSeconds uses scaled time, so BossRaidManager's 2x time scale makes this
            // redraw twice per real second.
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Builds the same day, hour, minute and second layout as bossTimeCheck, but from reward_time
    /// with a fixed suffix. The bar is set to reward_time / reward_maxTime, e.g. 50000 / 604800 ≈
    /// 0.083.
    /// </summary>
    IEnumerator rewardTimeCheck()
    {
        while (true)
        {
            TimeSpan ts = TimeSpan.FromSeconds(_worldBossInfo.reward_time);

            // Requests fresh data only when reward_time is negative, then ends this coroutine; the
            // following Show starts a new one.
            if (ts.Days <= 0 && ts.Hours <= 0 && ts.Minutes <= 0 && ts.Seconds < 0)
            {
                Send_WoardBossRaidInfo( _initType );
                yield break;
            }

            rewardSB = new System.Text.StringBuilder();
            if (ts.Days > 0)
            {
                rewardSB.AppendFormat("{0}{1}", ts.Days.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Day"));
            }
            if (ts.Hours > 0)
            {
                if (ts.Days > 0)
                {
                    rewardSB.Append(" ");
                }

                rewardSB.AppendFormat("{0}{1}", ts.Hours.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Hour"));
            }
            if (ts.Minutes > 0)
            {
                if (ts.Minutes > 0)
                {
                    rewardSB.Append(" ");
                }
                rewardSB.AppendFormat("{0}{1}", ts.Minutes.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Minute"));
            }
            if (ts.Days <= 0 && ts.Hours <= 0 && ts.Minutes <= 0 && ts.Seconds > 0)
            {
                rewardSB.AppendFormat("{0}{1}", ts.Seconds.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second"));
            }

            rewardSB.AppendFormat(" 남음");

            _bar_RewardGetTime.value = (float)_worldBossInfo.reward_time / (float)_worldBossInfo.reward_maxTime;
            _label_RewardGetTime.text = rewardSB.ToString();

            yield return new WaitForSeconds(1f);
        }
    }
}
