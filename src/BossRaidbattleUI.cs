/*
 * In-battle HUD for a boss raid. Show lays out the manager's party in the hero slots and resets
 * the score, Update counts the play time down while the raid runs and is not paused, and setScore
 * adds damage to a running total. The back button pauses the raid and opens a stop dialog whose
 * two answers, StopBossRaid and StopAdvCancel, both restore the saved time scale and refresh the
 * speed-up button animation.
 */
using System;
using UnityEngine;

public class BossRaidbattleUI : MonoBehaviour {

    //static
    public static BossRaidbattleUI Instance;
    
    //Object references
    public GameObject _uiObj;
    public PvpTeamHeroSlot[] raidTeamSlot;
    public BossHpBar bossHpBar;
    public UILabel _label_Score;
    public UILabel _label_Time;
    public Animation _speedUpButtonAnimation;

    //Variables
    private float _saveTimeScale;
    /// <summary>
    /// Real time of the last cancel; the back button ignores stop requests within 3 s of it.
    /// </summary>
    private float _stopCancelTime;
    public SecureFloat _playTime;
    public SecureInt _score;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        _uiObj.SetActive(true);
    }

    // UI 갱신 함수 
    public void Show()
    {
        gameObject.SetActive(true);

        // Slots beyond the party size are hidden, for example 3 heroes in 5 slots hides the last
        // two.
        for (int idx = 0; idx < raidTeamSlot.Length; ++idx)
        {
            if (idx < BossRaidManager.Instance._playerParty.Count)
            {
                raidTeamSlot[idx].gameObject.SetActive(true);
                raidTeamSlot[idx].SetHeroSlot(BossRaidManager.Instance._playerParty[idx]);
            }
            else
            {
                raidTeamSlot[idx].gameObject.SetActive(false);
            }
        }

        _score = 0;
        _label_Score.text = "0";
    }
    
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (BossRaidManager.Instance != null)
        {
            if (BossRaidManager.Instance.IsPause)
            {
                // Returning here also skips the label update, so the shown time freezes during a
                // pause.
                return;
            }

            if (BossRaidManager.Instance._isBossRaidStart)
            {
                // RealTime.deltaTime is NGUI's unscaled delta, so speeding up the game does not
                // shorten the timer.
                _playTime = (float)_playTime - RealTime.deltaTime;
            }
        }
        _label_Time.text = TimeString(_playTime);
    }

    public string TimeString(float time)
    {
        TimeSpan ts = TimeSpan.FromSeconds(time);
        // Only the minutes and seconds parts show, for example 75 s gives "1:15"; whole hours are
        // dropped.
        return string.Format("{0:D1}:{1:D2}", ts.Minutes, ts.Seconds);
    }

    /// <summary>
    /// Checked in order: an open chat closes first, an open exit box is dismissed as a cancel, and
    /// a new stop dialog opens only 3 s after the last cancel and not while a cleared quest still
    /// has no result screen.
    /// </summary>
    public void OnBackButtonClick()
    {
        if (ChattingUI.Instance != null && ChattingUI.Instance.IsShow)
        {
            ChattingUI.Instance.Hide();
        }
        else if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy)
        {
            // ESC키 스택 쌓이는거 방지
            StopAdvCancel();
        }
        else if (Time.realtimeSinceStartup - _stopCancelTime > 3f)
        {
            // 보상텍스트가 활성 중 일때 불가
            if (QuestManager.Instance._bQuestClear && !AdvQuestResultUI.Instance.gameObject.activeSelf)
            {
                return;
            }

            if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy)
            {
                // ESC키 스택 쌓이는거 방지
                StopAdvCancel();
            }
            else
            {
                // The time scale saved here is restored by whichever answer is chosen.
                _saveTimeScale = Time.timeScale;
                BossRaidManager.Instance.IsPause = true;
                CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);

                // 중단 질문하기
                ExitMessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopQuestion"),
                    gameObject, "StopBossRaid", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopOK"),
                    gameObject, "StopAdvCancel", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopCancel"));
            }
        }
    }

    public void StopAdvCancel()
    {
        ExitMessageBoxUI.Instance.Hide();
        Time.timeScale = _saveTimeScale;
        _stopCancelTime = Time.realtimeSinceStartup;
        BossRaidManager.Instance.IsPause = false;
        CharacterManager.Instance.SetAllCharacterPrevState();
		CharacterManager.Instance.SetAllCharacterWaitFree();
        // The friend hero is moved from wait to idle separately from the other characters.
        if (PlayerManager.Instance.FriendHero != null && PlayerManager.Instance.FriendHero._currentState != null)
        {
            if (PlayerManager.Instance.FriendHero._currentState.StateType == CharacterStateType.eWait)
            {
                PlayerManager.Instance.FriendHero.ChangeState(CharacterStateType.eIdle);
            }
        }

        UpdateSpeedUpEffect();
    }

	public void StopBossRaid()
    {
        Time.timeScale = _saveTimeScale;
        CharacterManager.Instance.SetAllStop();
        UpdateSpeedUpEffect();
    }

    public void OnClickSpeedUp()
    {
        if (BossRaidManager.Instance != null)
        { 
            BossRaidManager.Instance.OnToggleTimeScaleUp();
        }
        UpdateSpeedUpEffect();
    }

    public void UpdateSpeedUpEffect()
    {
        if (BossRaidManager.Instance.IsTimeScaleUp)
        {
            _speedUpButtonAnimation.Play("on");
        }
        else
        {
            _speedUpButtonAnimation.Play("off");
        }
    }

    public void setScore(int damage)
    {
        // Adds to the running total rather than replacing it; the label uses group separators, for
        // example 1234567 as "1,234,567".
        _score += damage;
        _label_Score.text = String.Format("{0:n0}", (int)_score);
    }
}
