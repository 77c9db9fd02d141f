/*
 * Runs one arena match over two connections. Requests for standing and for a place go to the game
 * server through ClientSocket, while readiness and every in-match action go to the arena server
 * through ArenaSocket. Start binds each packet type to its Recv_ handler, and the flow runs join
 * answer, connect, ready request, ready answer, then LoadArena. Outgoing actions pass through
 * SendArena and incoming ones through Other, and both depend on _isPvpArenaStart, which is on only
 * between the match's start and its end. Other players are built by AddUser and kept in
 * _pvpArenaUserInfo, which hero changes and kill counts read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The arena: the player's standing from the game server, joining a match (the game server names
/// the arena server, ArenaSocket connects to it and asks to be ready), the arena map with the
/// party at its start zone, the player's actions reported to the arena server while the match runs
/// (_isPvpArenaStart), and the other players in the room, whose actions the arena server hands on;
/// kills, rebirths, buff pickups and the match's end come from the arena server.
/// </summary>
public class PvpArenaManager : MonoBehaviour
{
    /// <summary>
    /// The scene name loaded by LoadArena here and also by PvpTeamManager for the team battle.
    /// </summary>
    public const string ArenaMapName = "PVP_3";

    /// <summary>
    /// Set in Awake. OnDestroy clears it only while it still points at this object, so destroying
    /// an older manager does not unset a newer one.
    /// </summary>
    public static PvpArenaManager Instance = null;

    /// <summary>
    /// True only between the start of a match (Battle_Start, or is_start in the ready answer once
    /// the map is loaded) and Battle_End. While it is false, SendArena drops outgoing actions and
    /// Other ignores incoming ones.
    /// </summary>
    public bool _isPvpArenaStart = false;
    /// <summary>
    /// The arena server's ready answer, null until it arrives. Its user_uid identifies the player's
    /// own entries, and its start_zone_index places the party.
    /// </summary>
    public S2C_Pvp_Arena_Battle_Ready _pvpArenaReady = null;
    /// <summary>
    /// Every player in the room by user uid, with the heroes made for them; cleared on each
    /// successful join.
    /// </summary>
    public Dictionary<int, PAUserHeroInfo> _pvpArenaUserInfo = new Dictionary<int, PAUserHeroInfo>();

    /// <summary>
    /// Replaced as a whole by each info answer.
    /// </summary>
    S2C_Pvp_Arena_Info _pvpArenaInfo = new S2C_Pvp_Arena_Info();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Each packet type is bound here to the handler that receives packets of that type.
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Info, Recv_S2C_Pvp_Arena_Info);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_Join, Recv_S2C_Pvp_Arena_Battle_Join);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_Ready, Recv_S2C_Pvp_Arena_Battle_Ready);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_Start, Recv_S2C_Pvp_Arena_Battle_Start);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_GetEventGatherItem, Recv_S2C_Pvp_Arena_GetEventGatherItem);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_User_Info, Recv_S2C_Pvp_Arena_Battle_User_Info);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_Move, Recv_S2C_Pvp_Arena_Battle_Move);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_ChangeTarget, Recv_S2C_Pvp_Arena_Battle_ChangeTarget);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_UseSkill, Recv_S2C_Pvp_Arena_Battle_UseSkill);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_SetDamage, Recv_S2C_Pvp_Arena_Battle_SetDamage);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_ChangeHero, Recv_S2C_Pvp_Arena_Battle_ChangeHero);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_KillCount, Recv_S2C_Pvp_Arena_Battle_KillCount);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_UserRebirth, Recv_S2C_Pvp_Arena_Battle_UserRebirth);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_End, Recv_S2C_Pvp_Arena_Battle_End);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_CreateBuff, Recv_S2C_Pvp_Arena_Battle_CreateBuff);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// Wraps one BSON body with its packet type. Both the game-server requests and the arena-server
    /// sends build their packets here.
    /// </summary>
    static CPacket MakePacket(object packetData, PacketType type)
    {
        CPacket packet = new CPacket();
        packet.AddBsonPacket(packetData, type);
        return packet;
    }

    /// <summary>A match action goes straight to the arena server, only while the match runs.</summary>
    void SendArena(object packetData, PacketType type)
    {
        // The action is dropped without notice when no match is running or no arena connection
        // object exists, so callers may send at any time.
        if (_isPvpArenaStart && ArenaSocket.Instance != null)
            ArenaSocket.Instance.SendPacket(MakePacket(packetData, type));
    }

    #region Before the match
    public void Send_C2S_Pvp_Arena_Info()
    {
        // Asks the game server for the player's arena standing; the answer replaces _pvpArenaInfo.
        ClientSocket.Instance.SendPacketWaitRequest(MakePacket(new C2S_Pvp_Arena_Info(), PacketType.Pvp_Arena_Info));
    }

    void Recv_S2C_Pvp_Arena_Info(CPacket packet)
    {
        _pvpArenaInfo = packet.GetBsonPacket<S2C_Pvp_Arena_Info>();
    }

    public void Send_C2S_Pvp_Arena_Battle_Join()
    {
        // Asks the game server for a place in a match; the answer names the arena server's address
        // and port.
        ClientSocket.Instance.SendPacketWaitRequest(MakePacket(new C2S_Pvp_Arena_Battle_Join(), PacketType.Pvp_Arena_Battle_Join));
    }

    void Recv_S2C_Pvp_Arena_Battle_Join(CPacket packet)
    {
        S2C_Pvp_Arena_Battle_Join recv = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_Join>();
        if ((PAJoinResult)recv.result != PAJoinResult.kSuccess)
        {
            // The message key is "PAJoinResult." plus the enum member's name; a value with no
            // named member yields its number instead.
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PAJoinResult." + ((PAJoinResult)recv.result).ToString()));
            return;
        }

        // Leftovers from a previous match are cleared before connecting. SendArena then stays
        // shut, and AddUser waits for the new ready answer rather than using the old one.
        _isPvpArenaStart = false;
        _pvpArenaReady = null;
        _pvpArenaUserInfo.Clear();
        ArenaSocket.Instance.ConnectArenaServer(recv.arena_ip, recv.arena_port);
    }

    /// <summary>Sent by ArenaSocket once connected.</summary>
    public void Send_C2S_Pvp_Arena_Battle_Ready()
    {
        C2S_Pvp_Arena_Battle_Ready send = new C2S_Pvp_Arena_Battle_Ready();
        // The player's login user ID identifies it to the arena server.
        send.user_id = ClientSocket.Instance._loginResult.userID;
        // Sent on ArenaSocket directly rather than through SendArena, because _isPvpArenaStart is
        // still false at this point.
        ArenaSocket.Instance.SendPacket(MakePacket(send, PacketType.Pvp_Arena_Battle_Ready));
    }

    void Recv_S2C_Pvp_Arena_Battle_Ready(CPacket packet)
    {
        // The connect screen is hidden first, so it goes away on failure as well as on success.
        ConnectUI.Instance.Hide();
        _pvpArenaReady = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_Ready>();
        // Any nonzero result is a refusal. The message key follows the same pattern as the join
        // result, and the arena connection is closed with no map loaded, though the answer stays
        // stored.
        if (_pvpArenaReady.result != 0)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PAStartResult." + ((PAStartResult)_pvpArenaReady.result).ToString()));
            ArenaSocket.Instance.CloseSocket();
            return;
        }
        StartCoroutine(LoadArena());
    }

    /// <summary>The arena map, then the party at its start zone; a running match starts at once.</summary>
    IEnumerator LoadArena()
    {
        // Lobby screens are put away before the scene change. The arena and lobby UIs may not
        // exist, so they are checked for null.
        if (PvpArenaUI.Instance != null)
            PvpArenaUI.Instance.Hide();
        TopInfoUI.Instance.Hide();
        if (MainLobbyUI.Instance != null)
            MainLobbyUI.Instance.SceneChangeFromLobby();

        // Polled once per frame until the scene has loaded; then one more end of frame passes
        // before anything in the new scene is used.
        AsyncOperation operation = Application.LoadLevelAsync(ArenaMapName);
        while (!operation.isDone)
            yield return null;
        yield return new WaitForEndOfFrame();

        // The character list is emptied before the pvp battle starts. The party is then placed at
        // the start zone the ready answer gave.
        CharacterManager.Instance.ClearCharacter();
        BattleManager.Instance.StartBattle(BattleTypeEnum.kPvpArena);
        PlayerManager.Instance.CreatePvpArenaPlayerParty(_pvpArenaReady.start_zone_index);
        PvpArenaBattleUI.Instance.Show();

        // If the match was already running when the ready answer came, it starts here; otherwise
        // Battle_Start turns it on later.
        if (_pvpArenaReady.is_start)
            _isPvpArenaStart = true;
    }

    void Recv_S2C_Pvp_Arena_Battle_Start(CPacket packet)
    {
        // Any result other than kSuccess is ignored, and the match stays not started.
        if ((PAStartResult)packet.GetBsonPacket<S2C_Pvp_Arena_Battle_Start>().result == PAStartResult.kSuccess)
            _isPvpArenaStart = true;
    }
    #endregion

    #region The other players
    /// <summary>The hero another player has in play, while the match runs.</summary>
    Character Other(int userUID)
    {
        // Every incoming action handler looks up the acting hero through this. Each one therefore
        // does nothing before the match starts or after it ends.
        return _isPvpArenaStart ? CharacterManager.Instance.GetPvpCharacter(userUID) : null;
    }

    void Recv_S2C_Pvp_Arena_Battle_User_Info(CPacket packet)
    {
        // Handled in a coroutine because the player's own side may not be ready yet when the
        // packet arrives.
        StartCoroutine(AddUser(packet.GetBsonPacket<PAUserHeroInfo>()));
    }

    /// <summary>
    /// Another player in the room: once the player's own party stands on the map, its party at its
    /// start zone as opponents, the hero play_hero_index names in play and the rest hidden.
    /// </summary>
    IEnumerator AddUser(PAUserHeroInfo info)
    {
        // Waits frame by frame until the ready answer is stored and _pvpArenaUserInfo holds the
        // player's own user_uid. Until then, none of this user's heroes are made.
        while (_pvpArenaReady == null || !_pvpArenaUserInfo.ContainsKey(_pvpArenaReady.user_uid))
            yield return null;
        // The start zone index picks an entry of the map's StartPosition list, and every hero of
        // this user is placed at that one zone.
        Transform zone = PvpArenaPositionInfo.Instance.StartPosition[info.start_zone_index].transform;
        info.heroCharacter = new HeroCharacter[info.hero.Length];
        for (int i = 0; i < info.hero.Length; ++i)
        {
            HeroInfo data = info.hero[i];
            // A hero with no table data or no prefab is skipped. That leaves a null slot in
            // heroCharacter, which ChangeHero checks for.
            GameObject prefab = data.tableData == null ? null : ResourceManager.Instance.RetrieveObject<GameObject>(ResourceManager.CharacterPath() + data.tableData.DataCode);
            if (prefab == null)
                continue;
            HeroCharacter hero = ((GameObject)Instantiate(prefab, zone.localPosition, zone.rotation)).AddComponent<HeroCharacter>();
            // Only the table data, level, trans_level, enchant and attribute_id come from the
            // packet; the gear slots are null and the extra map is empty.
            hero.SetHeroData(data.tableData, data.level, data.trans_level, data.enchant, null, null, null, null, null, null, data.attribute_id, new Dictionary<int, int>(), null, 0, 0);
            hero.SetEnemy();
            hero._pvpMode = true;
            hero._pvpUID = info.user_uid;
            hero.CharacterNickname(info.nick_name);
            // play_hero_index is compared with each hero's uid, not its array position. The
            // matching hero starts idle and is registered, and the rest start hidden; if none
            // match, no hero of this user is in play.
            bool play = data.uid == info.play_hero_index;
            hero.SetDefaultState(play ? CharacterStateType.eIdle : CharacterStateType.eHide);
            if (play)
                CharacterManager.Instance.AddCharacter(hero);
            // Heroes are kept by party slot so that ChangeHero can later bring a hidden one out.
            info.heroCharacter[i] = hero;
        }
        // Stored only after all heroes are made; a second packet for the same uid replaces the
        // entry.
        _pvpArenaUserInfo[info.user_uid] = info;
        PvpArenaBattleUI.Instance.UpdateBattleRankList();
    }

    void Recv_S2C_Pvp_Arena_Battle_Move(CPacket packet)
    {
        S2C_Pvp_Arena_Battle_Move recv = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_Move>();
        Character hero = Other(recv.user_uid);
        if (hero == null)
            return;
        // target_uid is 0 when the sender had no target, as Send_C2S_Pvp_Arena_Battle_Move below
        // shows.
        hero._target = CharacterManager.Instance.GetPvpCharacter(recv.target_uid);
        hero.MoveToPoint(new Vector3(recv.x, recv.y, recv.z));
    }

    void Recv_S2C_Pvp_Arena_Battle_ChangeTarget(CPacket packet)
    {
        S2C_Pvp_Arena_Battle_ChangeTarget recv = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_ChangeTarget>();
        Character hero = Other(recv.user_uid);
        if (hero != null)
            hero._target = CharacterManager.Instance.GetPvpCharacter(recv.target_uid);
    }

    /// <summary>Skill 5 is the accessory skill; a chain skill goes to the targets its user chose.</summary>
    void Recv_S2C_Pvp_Arena_Battle_UseSkill(CPacket packet)
    {
        S2C_Pvp_Arena_Battle_UseSkill recv = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_UseSkill>();
        Character hero = Other(recv.user_uid);
        if (hero == null || hero.IsDead)
            return;
        if (recv.skill_idx == 5)
        {
            hero.UseAccessorySkill();
            return;
        }
        // Index 5 is handled before this bound check, so it works whatever the skill count. Any
        // other index outside _skillProperty is dropped.
        if (recv.skill_idx < 0 || recv.skill_idx >= hero._skillProperty.Count)
            return;
        // A missing uid list becomes an empty target list. Each uid is resolved to a character by
        // the same lookup Other uses, but without the match gate.
        hero.ChainTargetList = new List<int>(recv.chain_target_uids ?? new int[0]).ConvertAll(uid => CharacterManager.Instance.GetPvpCharacter(uid));
        hero.ChangeState(CharacterStateType.eSkill);
        // The cast relies on ChangeState having made a CharacterSkillState the current state. The
        // animation name is "skill" plus the skill's AnimationNumber, so 3 gives "skill3".
        CharacterSkillState state = (CharacterSkillState)hero._currentState;
        state._skill = hero._skillProperty[recv.skill_idx];
        state.SetSkillAniPvpArena(string.Format("skill{0}", state._skill.AnimationNumber), recv.skill_idx);
    }

    /// <summary>Damage another player did (a heal when negative), taken off the hit hero's hp.</summary>
    void Recv_S2C_Pvp_Arena_Battle_SetDamage(CPacket packet)
    {
        S2C_Pvp_Arena_Battle_SetDamage recv = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_SetDamage>();
        Character target = Other(recv.target_uid);
        // The new hp is computed here from the hero's current hp cast to int: hp 500 and damage
        // 120 give 380, while damage -50 gives 550. The attacker passed along may be null when
        // that user has no hero in play.
        if (target != null && !target.IsDead)
            target.SetPvpDamage(Other(recv.user_uid), recv.damage, (int)target._hp - recv.damage, recv.play_hit_animation);
    }

    /// <summary>Another player put the hero of that party slot in play where its last one stood.</summary>
    void Recv_S2C_Pvp_Arena_Battle_ChangeHero(CPacket packet)
    {
        S2C_Pvp_Arena_Battle_ChangeHero recv = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_ChangeHero>();
        Character old = Other(recv.user_uid);
        PAUserHeroInfo info;
        // Nothing happens unless the user has a hero in play, an entry is stored, and the named
        // slot holds a created hero.
        if (old == null || !_pvpArenaUserInfo.TryGetValue(recv.user_uid, out info) || info.heroCharacter == null || recv.party_index >= info.heroCharacter.Length || info.heroCharacter[recv.party_index] == null)
            return;
        HeroCharacter hero = info.heroCharacter[recv.party_index];
        // The old hero is unregistered before the new one is registered. Both carry the same
        // _pvpUID, so this keeps only one hero per user for the uid lookup.
        CharacterManager.Instance.RemoveCharacter(old);
        old.ChangeState(CharacterStateType.eHide);
        // The hp comes from the sender, so the new hero does not always enter at full health.
        hero._hp = recv.hp;
        hero.ChangeState(CharacterStateType.eShow);
        hero.MoveSet(new Vector3(recv.x, recv.y, recv.z));
        CharacterManager.Instance.AddCharacter(hero);
    }

    void Recv_S2C_Pvp_Arena_Battle_KillCount(CPacket packet)
    {
        S2C_Pvp_Arena_Battle_KillCount recv = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_KillCount>();
        PAUserHeroInfo info;
        // Counts for users without a stored entry are dropped, and the rank list is redrawn after
        // each change.
        if (_pvpArenaUserInfo.TryGetValue(recv.user_uid, out info))
        {
            info.killCount = recv.kill_count;
            PvpArenaBattleUI.Instance.UpdateBattleRankList();
        }
    }

    /// <summary>A player back from the dead: the player's own party, or another's hero in play, at its start zone.</summary>
    void Recv_S2C_Pvp_Arena_Battle_UserRebirth(CPacket packet)
    {
        S2C_Pvp_Arena_Battle_UserRebirth recv = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_UserRebirth>();
        if ((PAUserResponeResult)recv.result != PAUserResponeResult.kSuccess)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PAUserResponeResult." + ((PAUserResponeResult)recv.result).ToString()));
            return;
        }
        // Reads _pvpArenaReady, so this relies on the ready answer having arrived.
        if (recv.user_uid == _pvpArenaReady.user_uid)
        {
            PvpArenaResponUI.Instance.Hide();
            // The player's own revival is handed to PlayerManager with the zone index, and the
            // respawn screen PlayerDead opened is closed.
            PlayerManager.Instance.PvpArenaPlayerReset(recv.start_zone_index);
            return;
        }
        Character hero = Other(recv.user_uid);
        if (hero == null)
            return;
        // Another player's hero gets a new hp bar, is revived at full hp, and is moved to the
        // given start zone. Nothing happens if that user has no hero in play.
        hero.CreateHpBar();
        hero.IsDead = false;
        hero._hp = hero._maxHp;
        hero.ChangeState(CharacterStateType.eShow);
        hero.MoveSet(PvpArenaPositionInfo.Instance.StartPosition[recv.start_zone_index].transform.localPosition);
    }

    /// <summary>The match is over: the player's place is shown, and its OK leads back to the lobby.</summary>
    void Recv_S2C_Pvp_Arena_Battle_End(CPacket packet)
    {
        S2C_Pvp_Arena_Battle_End recv = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_End>();
        // Cleared first, so no further actions are sent and late incoming ones are ignored.
        _isPvpArenaStart = false;
        PvpArenaResponUI.Instance.Hide();
        // The rank fills the first placeholder of the localized label. The box is given
        // PvpArenaBattleUI's object and the "GoLobby" name for its answer.
        MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"), recv.rank), PvpArenaBattleUI.Instance.gameObject, "GoLobby");
    }
    #endregion

    #region During the match
    void Recv_S2C_Pvp_Arena_GetEventGatherItem(CPacket packet)
    {
        S2C_Pvp_Arena_GetEventGatherItem recv = packet.GetBsonPacket<S2C_Pvp_Arena_GetEventGatherItem>();
        // Not gated by the match flag; the gather type number is cast straight to EventGatherType.
        GetCollectItemUI.Instance.Show((EventGatherType)recv.gather_type, recv.count);
    }

    /// <summary>A pickup that the first hero to step on takes (BuffObject).</summary>
    void Recv_S2C_Pvp_Arena_Battle_CreateBuff(CPacket packet)
    {
        S2C_Pvp_Arena_Battle_CreateBuff recv = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_CreateBuff>();
        GameObject obj = new GameObject("BuffObject");
        // A new object without a parent, so its local position is also its world position.
        obj.transform.localPosition = new Vector3(recv.x, recv.y, recv.z);
        // A trigger collider lets heroes pass through it while BuffObject reacts to the first one
        // that enters.
        obj.AddComponent<BoxCollider>().isTrigger = true;
        obj.AddComponent<BuffObject>().SetBuffID(recv.buff_table_id);
    }

    public void Send_C2S_Pvp_Arena_Battle_Move()
    {
        // Position and target come from the character the player is playing; a missing target is
        // sent as 0.
        Character player = PlayerManager.Instance.GetPlayCharacter();
        C2S_Pvp_Arena_Battle_Move send = new C2S_Pvp_Arena_Battle_Move();
        send.x = player.transform.localPosition.x;
        send.y = player.transform.localPosition.y;
        send.z = player.transform.localPosition.z;
        send.target_uid = player._target != null ? player._target._pvpUID : 0;
        SendArena(send, PacketType.Pvp_Arena_Battle_Move);
    }

    /// <summary>
    /// Reports a swap to the hero in that party slot, with the hp and position it enters with and
    /// the isDead flag.
    /// </summary>
    public void Send_C2S_Pvp_Arena_Battle_ChangeHero(int partyIndex, int hp, Vector3 position, bool isDead)
    {
        C2S_Pvp_Arena_Battle_ChangeHero send = new C2S_Pvp_Arena_Battle_ChangeHero();
        send.party_index = partyIndex;
        send.hp = hp;
        send.x = position.x;
        send.y = position.y;
        send.z = position.z;
        send.is_dead = isDead;
        SendArena(send, PacketType.Pvp_Arena_Battle_ChangeHero);
    }

    public void Send_C2S_Pvp_Arena_Battle_ChangeTarget()
    {
        Character player = PlayerManager.Instance.GetPlayCharacter();
        C2S_Pvp_Arena_Battle_ChangeTarget send = new C2S_Pvp_Arena_Battle_ChangeTarget();
        send.target_uid = player._target != null ? player._target._pvpUID : 0;
        SendArena(send, PacketType.Pvp_Arena_Battle_ChangeTarget);
    }

    public void Send_C2S_Pvp_Arena_Battle_UseSkill(int skillIdx, List<Character> chainTargets)
    {
        C2S_Pvp_Arena_Battle_UseSkill send = new C2S_Pvp_Arena_Battle_UseSkill();
        send.skill_idx = skillIdx;
        // Targets are sent as their _pvpUID values. A null list becomes an empty array, so the
        // field is never null.
        send.chain_target_uids = chainTargets != null ? chainTargets.ConvertAll(target => target._pvpUID).ToArray() : new int[0];
        SendArena(send, PacketType.Pvp_Arena_Battle_UseSkill);
    }

    /// <summary>
    /// Sends the damage dealt to targetUID, with whether to play the hit animation and the isSummon
    /// flag.
    /// </summary>
    public void Send_C2S_Pvp_Arena_Battle_SetDamage(int targetUID, int damage, bool playHitAnimation, bool isSummon)
    {
        C2S_Pvp_Arena_Battle_SetDamage send = new C2S_Pvp_Arena_Battle_SetDamage();
        send.target_uid = targetUID;
        send.damage = damage;
        send.play_hit_animation = playHitAnimation;
        send.is_summon = isSummon;
        SendArena(send, PacketType.Pvp_Arena_Battle_SetDamage);
    }

    public void Send_C2S_Pvp_Arena_Battle_GetBuff(int userUID)
    {
        C2S_Pvp_Arena_Battle_GetBuff send = new C2S_Pvp_Arena_Battle_GetBuff();
        send.user_uid = userUID;
        SendArena(send, PacketType.Pvp_Arena_Battle_GetBuff);
    }

    public void Send_C2S_Pvp_Arena_Battle_ChangeIdle()
    {
        SendArena(new C2S_Pvp_Arena_Battle_ChangeIdle(), PacketType.Pvp_Arena_Battle_ChangeIdle);
    }

    public void Send_C2S_Pvp_Arena_Battle_Stun_Notice(int targetUID, int skillID)
    {
        C2S_Pvp_Arena_Battle_Stun_Notice send = new C2S_Pvp_Arena_Battle_Stun_Notice();
        send.target_uid = targetUID;
        send.skill_id = skillID;
        SendArena(send, PacketType.Pvp_Arena_Battle_Stun_Notice);
    }

    /// <summary>The player's hero fell: the arena server is told and the respawn screen opens.</summary>
    public void PlayerDead()
    {
        // The respawn screen opens even when no match is running and the report is dropped.
        SendArena(new C2S_Pvp_Arena_Battle_UserDead(), PacketType.Pvp_Arena_Battle_UserDead);
        PvpArenaResponUI.Instance.Show();
    }

    /// <summary>From the respawn screen; the arena server refuses it until the wait after the death is over.</summary>
    public void Send_C2S_Pvp_Arena_Battle_UserRebirth()
    {
        // The answer comes back as Battle_UserRebirth and is handled by
        // Recv_S2C_Pvp_Arena_Battle_UserRebirth.
        SendArena(new C2S_Pvp_Arena_Battle_UserRebirth(), PacketType.Pvp_Arena_Battle_UserRebirth);
    }
    #endregion
}
