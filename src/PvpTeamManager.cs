/*
 * Runs the team battle on the client. The server supplies the season record, last season's rewards
 * and, on start, the opponent heroes and a time limit; only the result and the start's auth_key
 * are sent back. The start answer is stored, LoadMatch builds both sides once the map loads,
 * Update checks them every frame, and EndMatch reports once. _isPvpTeamStart is the gate:
 * LoadMatch turns it on last and EndMatch turns it off first, so Update judges a match only while
 * both parties are built. The party lists also serve the heal and debuff checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The team battle: the player's season (_pvpTeamInfo), last season's rewards, and the match. A
/// started match loads the arena map and puts the team battle team at "TeamPos0.." against the
/// opponent's heroes at "EnemyPos0.."; it ends when one side is all dead or the time runs out, and
/// the result goes to the server.
/// </summary>
public class PvpTeamManager : MonoBehaviour
{
    public static PvpTeamManager Instance = null;

    /// <summary>
    /// Replaced by each info answer, and the default object stands until the first one. The
    /// reward-claim failure path writes into it.
    /// </summary>
    public S2C_Pvp_Team_Info _pvpTeamInfo = new S2C_Pvp_Team_Info();
    /// <summary>
    /// Null until the pre-season answer arrives. The reward-claim handler reads its item lists, so
    /// that answer must come first.
    /// </summary>
    public S2C_Pvp_Team_PreInfo _pvpTeamPreSeasonInfo = null;
    /// <summary>
    /// The accepted start answer; its opponents, time limit and auth_key are used throughout the
    /// match.
    /// </summary>
    public S2C_Pvp_Team_Battle_Start _pvpTeamStart = null;

    /// <summary>
    /// Only the heroes actually created for each side, in position order. Update, the heal checks
    /// and the debuff check read them.
    /// </summary>
    public List<HeroCharacter> _playerParty = new List<HeroCharacter>();
    public List<HeroCharacter> _enemmyParty = new List<HeroCharacter>();
    public bool _isPvpTeamStart = false;
    public bool _isPvpTeamCameraMove = false;

    S2C_Pvp_Team_Reward_List _pvpTeamRewardList = null;
    /// <summary>
    /// Time.time when the match became active; the time limit counts from here.
    /// </summary>
    float _startTime = 0f;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Info, Recv_S2C_Pvp_Team_Info);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Team_PreInfo, Recv_S2C_Pvp_Team_PreInfo);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Reward_Check, Recv_S2C_Pvp_Team_Reward_Check);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Reward_List, Recv_S2C_Pvp_Team_Reward_List);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Battle_Start, Recv_S2C_Pvp_Team_Battle_Start);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Battle_End, Recv_S2C_Pvp_Team_Battle_End);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    #region Season
    public void Send_C2S_PvpInfo()
    {
        PacketManager.SendRequest(new C2S_Pvp_Team_Info(), PacketType.Pvp_Team_Info);
    }

    void Recv_S2C_Pvp_Team_Info(CPacket packet)
    {
        _pvpTeamInfo = packet.GetBsonPacket<S2C_Pvp_Team_Info>();
        // Open screens are refreshed with the new record, and closed ones are left alone.
        if (PvpTeamInfoUI.Instance != null && PvpTeamInfoUI.Instance.gameObject.activeInHierarchy)
            PvpTeamInfoUI.Instance.UpdateInfo();
        if (PvpTeamResultUI.Instance != null && PvpTeamResultUI.Instance.gameObject.activeInHierarchy)
            PvpTeamResultUI.Instance.Show();
    }

    public void ShowPvpTeamUI()
    {
        TopInfoUI.Instance.Show();
        PvpTeamUI.Instance.ChangeState(PvpTeamUI.PvpTeamUIState.kPvpTeamLobby);
    }

    public void SendPvpTeamPreSeasonInfo()
    {
        PacketManager.SendRequest(new C2S_Pvp_Team_PreInfo(), PacketType.Pvp_Team_PreInfo);
    }

    void Recv_S2C_Pvp_Team_PreInfo(CPacket packet)
    {
        _pvpTeamPreSeasonInfo = packet.GetBsonPacket<S2C_Pvp_Team_PreInfo>();
        // Stored whatever the result, but the reward screen opens only on 0.
        if (_pvpTeamPreSeasonInfo.result == 0)
            PvpTeamMyReward.Instance.Show();
    }

    /// <summary>
    /// The claim of last season's reward: the items got, back to the team battle's lobby with the
    /// gems read again; or why not, as the lobby's reward button tells it.
    /// </summary>
    void Recv_S2C_Pvp_Team_Reward_Check(CPacket packet)
    {
        S2C_GetPvpTeamPreSeasonReward recv = packet.GetBsonPacket<S2C_GetPvpTeamPreSeasonReward>();
        switch (recv.result)
        {
            case 0:
                List<string> got = new List<string>();
                S2C_Pvp_Team_PreInfo.RewardItems items = _pvpTeamPreSeasonInfo.pre_season_reward_items;
                // Total rewards are listed before group rewards, and a null list adds no lines.
                // Two total items and one group item give three lines in one message box.
                foreach (S2C_Pvp_Team_PreInfo.RewardItem[] list in new[] { items.total, items.group })
                    for (int i = 0; list != null && i < list.Length; i++)
                        got.Add(string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxGetItem"), Table<ItemTableData>.GetProperty(list[i].table_id).Name, list[i].count));
                MessageBoxUI.Instance.PushMessageBox(string.Join("\n", got.ToArray()));
                // User info is requested again, and the reward screen goes back.
                UserInfo.Instance.SendUserInfo();
                PvpTeamMyReward.Instance.OnClickBack();
                break;
            default:
                // Not given: the lobby's reward button tells why, from the same state.
                _pvpTeamInfo.pre_season_reward = recv.result;
                PvpTeamUI.Instance.OnPvpTeamGetRewardClick();
                break;
        }
    }

    public void Send_C2S_Pvp_Team_reward_List(PvpTeamRewardList.RewardState rewardState)
    {
        C2S_Pvp_Team_Reward_List send = new C2S_Pvp_Team_Reward_List();
        send.reward_state = (int)rewardState;
        PacketManager.SendRequest(send, PacketType.Pvp_Team_Reward_List);
    }

    void Recv_S2C_Pvp_Team_Reward_List(CPacket packet)
    {
        _pvpTeamRewardList = packet.GetBsonPacket<S2C_Pvp_Team_Reward_List>();
    }
    #endregion

    #region Match
    public void Send_C2S_PvpTeamStart(bool isJewel)
    {
        C2S_Pvp_Team_Battle_Start send = new C2S_Pvp_Team_Battle_Start();
        send.is_jewel = isJewel;
        PacketManager.SendRequest(send, PacketType.Pvp_Team_Battle_Start);
    }

    void Recv_S2C_Pvp_Team_Battle_Start(CPacket packet)
    {
        S2C_Pvp_Team_Battle_Start recv = packet.GetBsonPacket<S2C_Pvp_Team_Battle_Start>();
        if ((PvpTeamStartResult)recv.result != PvpTeamStartResult.kSuccess)
        {
            // The message key is "PvpTeamStartResult." plus the enum member's name, and nothing is
            // loaded.
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PvpTeamStartResult." + ((PvpTeamStartResult)recv.result).ToString()));
            return;
        }

        _pvpTeamStart = recv;
        StartCoroutine(LoadMatch());
    }

    IEnumerator LoadMatch()
    {
        // Flags are turned off and the parties emptied before the scene loads. Update then stays
        // idle during loading, and no hero from a previous match is judged.
        _isPvpTeamStart = false;
        _isPvpTeamCameraMove = false;
        _playerParty.Clear();
        _enemmyParty.Clear();

        PvpTeamUI.Instance.ChangeState(PvpTeamUI.PvpTeamUIState.kPvpTeamPlay);
        PvpTeamUI.Instance.Hide();
        TopInfoUI.Instance.Hide();
        if (MainLobbyUI.Instance != null)
            MainLobbyUI.Instance.SceneChangeFromLobby();

        AsyncOperation operation = Application.LoadLevelAsync(PvpArenaManager.ArenaMapName);
        while (!operation.isDone)
            yield return null;
        yield return new WaitForEndOfFrame();

        CharacterManager.Instance.ClearCharacter();
        BattleManager.Instance.StartBattle(BattleTypeEnum.kPvpTeam);

        // A null team becomes empty. With no player heroes, the all-dead test holds for the empty
        // list, so the first Update ends the match as a loss, or as a draw if no enemy was made
        // either.
        int[] team = HeroInven.Instance.HeroInvenData.teamBattle_party ?? new int[0];
        for (int i = 0; i < team.Length; ++i)
        {
            HeroInfo info = HeroInven.Instance.GetHeroInfo(team[i]);
            // The position name uses the count of heroes made so far, not i. If the first hero
            // fails, the second takes "TeamPos0", so there are no gaps.
            HeroCharacter hero = info != null ? CreateHero(info.tableData, "TeamPos" + _playerParty.Count) : null;
            if (hero == null)
                continue;
            // Player heroes take their own hero info and the guild buff. Enemies below take level,
            // enchant and each gear slot from the match answer, and are marked as enemies.
            hero.SetHeroData(info.tableData, info, UserInfo.Instance.Guild_Skill.guildBuff);
            _playerParty.Add(hero);
        }

        SomeoneInfo[] enemies = _pvpTeamStart.match_heroes ?? new SomeoneInfo[0];
        for (int i = 0; i < enemies.Length; ++i)
        {
            SomeoneInfo info = enemies[i];
            HeroCharacter hero = CreateHero(info.hero_data, "EnemyPos" + _enemmyParty.Count);
            if (hero == null)
                continue;
            hero.SetHeroData(info.hero_data, info.level, info.trans_level, info.enchant, info.weaponData, info.armorData, info.helmatData, info.shoseData, info.necklaceData, info.ringData, info.attribute_id, new Dictionary<int, int>(), null, 0, 0);
            hero.SetEnemy();
            _enemmyParty.Add(hero);
        }

        // The start flag and the start time are set last, so the match and its clock begin only
        // once both sides are built.
        PvpTeamBattleUI.Instance.Show();
        _isPvpTeamCameraMove = true;
        _isPvpTeamStart = true;
        _startTime = Time.time;
    }

    HeroCharacter CreateHero(HeroTableData tableData, string posName)
    {
        // Returns null when there is no table data, no prefab, or no object with that position
        // name; the callers skip that hero.
        if (tableData == null)
            return null;
        GameObject prefab = ResourceManager.Instance.RetrieveObject<GameObject>(ResourceManager.CharacterPath() + tableData.DataCode);
        GameObject pos = GameObject.Find(posName);
        if (prefab == null || pos == null)
            return null;

        GameObject obj = (GameObject)Instantiate(prefab, pos.transform.position, pos.transform.rotation);
        HeroCharacter hero = obj.AddComponent<HeroCharacter>();
        // Heroes of both sides are auto-controlled and registered with CharacterManager here,
        // before their data is set.
        hero._bAuto = true;
        CharacterManager.Instance.AddCharacter(hero);
        return hero;
    }

    /// <summary>The match ends when a side is all dead or its time is up (a draw when both stand).</summary>
    void Update()
    {
        if (!_isPvpTeamStart)
            return;

        // Null or dead heroes count as dead, and an empty party counts as all dead.
        bool playerDead = _playerParty.TrueForAll(hero => hero == null || hero.IsDead);
        bool enemyDead = _enemmyParty.TrueForAll(hero => hero == null || hero.IsDead);
        // With end_time_seconds 180 and a start at 10 s, the time is up from 190 s on.
        bool timeOut = Time.time - _startTime >= _pvpTeamStart.end_time_seconds;

        if (playerDead || enemyDead || timeOut)
        {
            // A win needs the enemy side all dead while the player's side is not, and a loss is
            // the reverse. Both sides dead, or a time-out with both still standing, is a draw.
            PvpTeamIsWin isWin = enemyDead && !playerDead ? PvpTeamIsWin.kWin : (playerDead && !enemyDead ? PvpTeamIsWin.kLose : PvpTeamIsWin.kDraw);
            EndMatch(isWin);
        }
    }

    void EndMatch(PvpTeamIsWin isWin)
    {
        // Cleared first, so Update reports the result only once.
        _isPvpTeamStart = false;
        CharacterManager.Instance.SetAllStop();

        C2S_Pvp_Team_Battle_End send = new C2S_Pvp_Team_Battle_End();
        send.is_win = (int)isWin;
        // The auth_key from the start answer goes back with the result.
        send.auth_key = _pvpTeamStart.auth_key;
        PacketManager.SendRequest(send, PacketType.Pvp_Team_Battle_End);
    }

    void Recv_S2C_Pvp_Team_Battle_End(CPacket packet)
    {
        S2C_Pvp_Team_Battle_End recv = packet.GetBsonPacket<S2C_Pvp_Team_Battle_End>();
        // The battle ends whatever the result. On failure only the message shows, and the screens
        // stay as they are.
        BattleManager.Instance.EndBattle();
        if ((PvpTeamEnd)recv.result != PvpTeamEnd.kSuccess)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PvpTeamEnd." + ((PvpTeamEnd)recv.result).ToString()));
            return;
        }
        // The season record and user info are requested again before the result screen shows.
        Send_C2S_PvpInfo();
        UserInfo.Instance.SendUserInfo();
        PvpTeamBattleUI.Instance.Hide();
        TopInfoUI.Instance.Show();
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpTeam);
        PvpTeamUI.Instance.ChangeState(PvpTeamUI.PvpTeamUIState.kPvpTeamResult);
    }

    static bool IsPartyHealNeed(List<HeroCharacter> party, float rate)
    {
        // Null and dead heroes are skipped. With maxHp 1000 and rate 0.5, hp 499 counts and 500
        // does not, and an empty party never needs healing.
        return party.Exists(hero => hero != null && !hero.IsDead && (float)hero._hp < (float)hero._maxHp * rate);
    }

    /// <summary>Whether a living member of the player's party is below that share of its hp.</summary>
    public bool IsPlayerPartyHealNeed(float rate)
    {
        return IsPartyHealNeed(_playerParty, rate);
    }

    public bool IsEnemmyPartyHealNeed(float rate)
    {
        // The same test applied to the opponent side.
        return IsPartyHealNeed(_enemmyParty, rate);
    }

    /// <summary>Whether a living member of that side carries a debuff.</summary>
    public bool IsCheckPartyDebuff(bool isEnemy)
    {
        return (isEnemy ? _enemmyParty : _playerParty).Exists(hero => hero != null && !hero.IsDead && hero.IsBuffKind(SkillOptionKind.kDeBuff));
    }
    #endregion
}
