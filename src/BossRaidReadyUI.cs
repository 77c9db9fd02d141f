/*
 * Pre-battle screen for a boss raid. Show fills in the boss name, attribute icon, skills, join
 * count and the current boss-raid formation cards, then starts a once-a-second countdown to the
 * boss leaving. Starting the raid first compares entries used with a free count from the global
 * table, then gems with a pay cost, and chains message-box callbacks by method name before loading
 * the raid scene. Team management refreshes the hero, equipment and item inventories in that
 * order, then opens the formation screen with an exit callback, and that callback calls Show again
 * so the cards match the new formation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class BossRaidReadyUI : MonoBehaviour {

    //static
    public static BossRaidReadyUI Instance;

    //Object references

    public GameObject _uiObj;
    public UILabel _txt_teamTitle;
    public GameObject[] TeamSlot;
    public UILabel _label_BossName;
    public UISprite _spr_BossAttribute;
    public UIProgressBar _bar_BossEndTime;
    public UILabel _label_BossEndTime;
    public SkillInfoSlot[] _bossSkillInfo;
    public UILabel _txt_JoinCount;
    public UILabel _label_JoinCount;
    public UILabel _label_teamManageButton;
    public UILabel _label_startButton;
    public UILabel _label_startTicket;
    public GameObject _heroCardPrefabs;
    /// <summary>
    /// Cards built by the previous Show; each Show destroys them before building the new set, so
    /// cards do not pile up in the team slots.
    /// </summary>
    List<ManageHeroCard> heroList;

    //Variables
    bool isFirst = true;
    /// <summary>
    /// Rebuilt on every countdown tick.
    /// </summary>
    StringBuilder bossSB;

    /// <summary>
    /// Only the first instance becomes Instance and starts hidden; any later copy destroys itself,
    /// so Instance refers to the first screen.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Start runs the first time the object is enabled, after Awake has hidden it, and makes the
    /// inner UI root visible.
    /// </summary>
    void Start () {
        _uiObj.SetActive(true);
    }

    /// <summary>
    /// Runs once, on the first Show, guarded by isFirst.
    /// </summary>
    void Localization()
    {
        _txt_JoinCount.text = "참여 횟수";
        _txt_teamTitle.text = "팀정보";
        _label_teamManageButton.text = "팀편성";
        _label_startButton.text = "도전 시작";
    }

    // UI 갱신 함수 
    public void Show() //UI Open
    {
        // With no dungeon data yet, Show requests the boss-raid info instead and opens nothing.
        if (BossRaidManager.Instance._nowDungeonTableData == null)
        {
            BossRaidInfoUI.Instance.Send_WoardBossRaidInfo(BossRaidInfoUI.BossInitType.kNone);
            return;
        }

        if (isFirst)
        {
            isFirst = false;
            Localization();
        }

        gameObject.SetActive(true);
        _label_BossName.text = BossRaidManager.Instance._nowDungeonTableData.Name;
        AttributeTableData data = Table<AttributeTableData>.GetProperty(BossRaidManager.Instance._nowDungeonTableData.Enemy_AttributeID);
        if (data != null)
            _spr_BossAttribute.spriteName = data.IconID;

        // Stopping before starting keeps a single countdown running when Show is called again, for
        // instance from AfterTeamFormationUI.
        StopCoroutine("bossTimeCheck");
        StartCoroutine("bossTimeCheck");

        MonsterTableData bossData = Table<MonsterTableData>.GetProperty(BossRaidManager.Instance._nowDungeonTableData.BossMob_ID);
        if (bossData != null)
        {
            // Slot i shows the boss's i-th skill only when that ID exists and is positive; for
            // example SkillID {5, 0} with three slots fills slot 0 and empties slots 1 and 2.
            for (int i = 0; i < _bossSkillInfo.Length; i++)
            {
                if (bossData.SkillID.Length > i && bossData.SkillID[i] > 0)
                {
                    var skillInfoData = Table<SkillInfoTableData>.GetProperty(bossData.SkillID[i]);
                    _bossSkillInfo[i].SetSkillInfo(skillInfoData);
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

        // Shows entries used over the free-entry count, for example "2 / 3".
        _label_JoinCount.text = string.Format("{0} / {1}", BossRaidInfoUI.Instance._worldBossInfo.joinCnt, Table<GlobalTableData>.GetProperty("BossDungenFreeJoinCount").Note);

        //편성 있으면 카드 보여주기
        if (heroList != null)
        {
            for (int i = 0; i < heroList.Count ; i++)
            {
                Destroy(heroList[i].gameObject);
            }
        }

        heroList = new List<ManageHeroCard>();
        int[] herobattelArray = HeroInven.Instance.HeroInvenData.teamBattle_party;
        if (herobattelArray != null)
        {
            // Party index i maps to TeamSlot[i], so TeamSlot must be at least as long as the party
            // array; zero or negative IDs leave that slot empty.
            for (int i = 0; i < herobattelArray.Length; ++i)
            {
                if (herobattelArray[i] > 0)
                {
                    GameObject card = NGUITools.AddChild(TeamSlot[i], _heroCardPrefabs);
                    ManageHeroCard data2 = card.GetComponent<ManageHeroCard>();
                    data2.UpdateCard(herobattelArray[i]);
                    BoxCollider collider = card.GetComponent<BoxCollider>();
                    // Colliders are turned off so these cards only display the formation and take
                    // no clicks.
                    if (collider != null)
                        collider.enabled = false;


                    heroList.Add(data2);
                }
            }
        }
    }

    public void Hide() //UI Close
    {
        gameObject.SetActive(false); 
    }

    /// <summary>
    /// Once joinCnt reaches the free count, for example 3 of 3, the player is asked first and
    /// RaidCashCheck runs from the message box; below that count the raid starts at once.
    /// </summary>
    public void OnClickRaidStart()
    {
        //입장 횟수 체크
        if (BossRaidInfoUI.Instance._worldBossInfo.joinCnt >= Table<GlobalTableData>.GetProperty("BossDungenFreeJoinCount").Note)
        {
            MessageBoxUI.Instance.PushMessageBox("무료 다씀 ㅋㅋㅋㅋ", gameObject, "RaidCashCheck", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
            return;
        }

        BossRaidBattleStart(false);
    }

    /// <summary>
    /// Runs as the OK callback of the free-entry message box. When the pay cost exceeds the
    /// player's gems, the buy prompt is pushed from a coroutine because the box that called this is
    /// still open.
    /// </summary>
    void RaidCashCheck()
    {
        //캐시 부족하면
        if (Table<GlobalTableData>.GetProperty("BossDungenJoinPayCost").Note > UserInfo.Instance.UserInfoData.gem)
        {
            StopCoroutine("waitingCashBuyMessageBox");
            StartCoroutine("waitingCashBuyMessageBox");
            return;
        }

        BossRaidBattleStart(true);
    }

    /// <summary>
    /// Polls every 0.1 s until the current message box closes, then pushes the gem prompt whose OK
    /// calls BuyGem.
    /// </summary>
    IEnumerator waitingCashBuyMessageBox()
    {
        while (MessageBoxUI.Instance.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(0.1f);
        }

        MessageBoxUI.Instance.PushMessageBox("돈살래?", gameObject, "BuyGem", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
    }

    void BuyGem()
    {
        if (ShopUI.Instance != null)
        {
            ShopUI.Instance.OnClickTopJewelButton();
        }
    }

    /// <summary>
    /// Hides the lobby, info and this screen, stops the manager's time check, then loads the scene
    /// named by BossRaidUI's dungeon data in boss-raid loading mode.
    /// </summary>
    void BossRaidBattleStart(bool isCash)
    {
        QuestLobbyUI.Instance.Hide();
        BossRaidInfoUI.Instance.Hide();
        Instance.Hide();
        BossRaidManager.Instance.StopTimeCheck();
        TopInfoUI.Instance.Hide();
        LoadingUI.Instance.LoadSecene(BossRaidUI.Instance._nowDungeonTableData.SceneName, LoadingUI.LoadingUIState.kBossRaid);
    }

    /// <summary>
    /// Works as a toggle: closes the formation screen if it is already open, otherwise opens it
    /// after the inventories are refreshed.
    /// </summary>
    public void OnClickTeamManagement()
    {
        if (ManagementUI.Instance != null)
        {
            if (ManagementUI.Instance.IsContainsManageUI(ManagementUI.ManageType.kFormationManageUI))
            {
                ManagementUI.Instance.CloseManageUI();
            }
            else
            {
                StopCoroutine("WaitInvenRecv");
                StartCoroutine("WaitInvenRecv");
            }
        }
    }

    /// <summary>
    /// Requests the three inventories one after another, waiting on each IsUpdate flag, so the
    /// formation screen opens with fresh data; if any inventory singleton is missing, nothing
    /// opens.
    /// </summary>
    IEnumerator WaitInvenRecv()
    {
        if (HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
        {
            HeroInven.Instance.Send_C2S_Hero_Inven();
            while (!HeroInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }

            EquipInven.Instance.Send_C2S_Equip_Inven();
            while (!EquipInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }

            ItemInven.Instance.Send_C2S_Item_Inven();
            while (!ItemInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (ManagementUI.Instance)
            {
                // The exit callback is registered before opening, so leaving the formation screen
                // brings this screen back and rebuilds it; the boss-raid formation tab is then
                // selected.
                ManagementUI.AfterExitManagementDel = AfterTeamFormationUI;
                ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kFormationManageUI);
                FormationManageUI.Instance._tglFormationBtns[(int)FormationManageUI.FormationScroll.kFormationID_BossRaid].value = true;
                _uiObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Restores the inner UI hidden by WaitInvenRecv, sets the top bar to this screen's state and
    /// runs Show again with the new formation.
    /// </summary>
    public void AfterTeamFormationUI()
    {
        _uiObj.SetActive(true);
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kBossRaidReadyUI);
        Show();
    }

    /// <summary>
    /// Each second re-reads season_startTime as the remaining seconds; the coroutine does not
    /// change that value itself.
    /// </summary>
    IEnumerator bossTimeCheck()
    {
        while (true)
        {

            TimeSpan ts = TimeSpan.FromSeconds(BossRaidInfoUI.Instance._worldBossInfo.season_startTime);
            // A negative remaining time, for example -5 s where Seconds is -5, ends the loop after
            // asking for fresh raid info.
            if (ts.Days <= 0 && ts.Hours <= 0 && ts.Minutes <= 0 && ts.Seconds < 0)
            {
                BossRaidInfoUI.Instance.Send_WoardBossRaidInfo(BossRaidInfoUI.Instance._initType);
                yield break;
            }

            // Builds the units from largest down, two digits each and separated by spaces; seconds
            // appear only under one minute. For example 3725 s gives hours 01 and minutes 02 with
            // no seconds, and 45 s gives seconds 45.
            bossSB = new StringBuilder();
            if (ts.Days > 0)
                bossSB.AppendFormat("{0}{1}", ts.Days.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Day"));
            if (ts.Hours > 0)
            {
                if (ts.Days > 0) { bossSB.Append(" "); }
                bossSB.AppendFormat("{0}{1}", ts.Hours.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Hour"));
            }
            if (ts.Minutes > 0)
            {
                if (ts.Days > 0 || ts.Hours > 0) { bossSB.Append(" "); }
                bossSB.AppendFormat("{0}{1}", ts.Minutes.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Minute"));
            }
            if (ts.Days <= 0 && ts.Hours <= 0 && ts.Minutes <= 0 && ts.Seconds > 0)
                bossSB.AppendFormat("{0}{1}", ts.Seconds.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second"));

            // Fraction of the season time left, for example 1800 of 3600 gives 0.5.
            _bar_BossEndTime.value = (float)BossRaidInfoUI.Instance._worldBossInfo.season_startTime / (float)BossRaidInfoUI.Instance._worldBossInfo.season_maxStartTime;

            bossSB.AppendFormat(" 후 도망");
            _label_BossEndTime.text = bossSB.ToString();

            yield return new WaitForSeconds(1.0f);
        }
    }
}
