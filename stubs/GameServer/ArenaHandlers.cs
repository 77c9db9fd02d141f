// Stand-in for the arena match server: the join points the arena socket back here, where one room
// holds the players' arena connections. A player is told who else is in the room (the other's
// PAUserHeroInfo as Pvp_Arena_Battle_User_Info), and each action a player sends goes on to the
// others as it came, with the sender's user_uid. A player alone in the room gets the "rival" entry
// as opponent: a plain second arena connection (RivalLoop) that targets the player, moves to where
// the player last was and hits it once a second with its first hero's table attack while both
// stand. A death counts as a kill of the last one that hit the dead player; a dead player comes
// back at its start zone when it asks after RebirthSeconds (the rival does so by itself). Once the
// player has moved, one buff pickup (the first skill with a buff option) is put where it was. After
// ArenaSeconds the match ends: each player's place by kills and that place's points of the
// PvpArenaRankPointGetTable, added to the account's arena season points.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        public readonly List<PacketType> ArenaLog = new List<PacketType>();

        [ThreadStatic] static NetworkStream _from;
        readonly Dictionary<NetworkStream, JObject> _arena = new Dictionary<NetworkStream, JObject>();
        public static int ArenaSeconds = 45, RebirthSeconds = 10;
        readonly Dictionary<int, DateTime> _arenaDead = new Dictionary<int, DateTime>();
        readonly Dictionary<int, int> _arenaHitBy = new Dictionary<int, int>();
        DateTime _arenaEndAt;
        int _arenaUid, _rivalUid, _rivalHp;
        JObject _playerPos;

        void ArenaHandlers()
        {
            On(PacketType.Pvp_Arena_Battle_Join, p => new S2C_Pvp_Arena_Battle_Join { result = 0, arena_ip = "127.0.0.1", arena_port = Port });
            On(PacketType.Pvp_Arena_Battle_Ready, p =>
            {
                bool rival = Read<C2S_Pvp_Arena_Battle_Ready>(p).user_id == (string)Rival["enemy_user_uid"];
                JArray heroes = rival ? (JArray)Rival["heroes"] : new JArray(((JArray)HeroInven["party"])[(int)HeroInven["selectPartyNumber"]].Values<int>().Select(Hero).Where(h => h != null));
                JObject user = new JObject { ["user_uid"] = ++_arenaUid, ["nick_name"] = rival ? Rival["nickname"] : User["nickname"], ["start_zone_index"] = _arenaUid % 4,
                    ["play_hero_index"] = heroes[0]["uid"], ["killCount"] = 0, ["hero"] = heroes };
                foreach (KeyValuePair<NetworkStream, JObject> other in _arena.ToArray())
                {
                    SendTo(other.Key, PacketType.Pvp_Arena_Battle_User_Info, user);
                    if (_arena.ContainsKey(other.Key))
                        SendTo(_from, PacketType.Pvp_Arena_Battle_User_Info, other.Value);
                }
                _arena[_from] = user;
                if (rival)
                    _rivalUid = _arenaUid;
                if (!rival && _arena.Count == 1)
                {
                    _arenaDead.Clear();
                    _arenaHitBy.Clear();
                    _arenaEndAt = DateTime.Now.AddSeconds(ArenaSeconds);
                    new Thread(RivalLoop) { IsBackground = true }.Start();
                }
                return new S2C_Pvp_Arena_Battle_Ready { result = 0, user_uid = (int)user["user_uid"], start_zone_index = (int)user["start_zone_index"], is_start = true };
            });
            foreach (PacketType action in new[] { PacketType.Pvp_Arena_Battle_Move, PacketType.Pvp_Arena_Battle_ChangeTarget, PacketType.Pvp_Arena_Battle_UseSkill,
                PacketType.Pvp_Arena_Battle_SetDamage, PacketType.Pvp_Arena_Battle_GetBuff, PacketType.Pvp_Arena_Battle_ChangeHero,
                PacketType.Pvp_Arena_Battle_ChangeIdle, PacketType.Pvp_Arena_Battle_Stun_Notice, PacketType.Pvp_Arena_Battle_UserDead })
                On(action, p =>
                {
                    ArenaLog.Add(action);
                    JObject body = Read<JObject>(p) ?? new JObject(), user;
                    if (!_arena.TryGetValue(_from, out user))
                        return null;
                    body["user_uid"] = body["user_uid"] ?? user["user_uid"];
                    int uid = (int)user["user_uid"], killer;
                    if (action == PacketType.Pvp_Arena_Battle_UserDead)
                    {
                        _arenaDead[uid] = DateTime.Now;
                        JObject by = _arena.Values.FirstOrDefault(u => _arenaHitBy.TryGetValue(uid, out killer) && (int)u["user_uid"] == killer);
                        if (by != null)
                        {
                            by["killCount"] = (int)by["killCount"] + 1;
                            foreach (NetworkStream to in _arena.Keys.ToArray())
                                SendTo(to, PacketType.Pvp_Arena_Battle_KillCount, new S2C_Pvp_Arena_Battle_KillCount { user_uid = (int)by["user_uid"], kill_count = (int)by["killCount"] });
                        }
                    }
                    else if ((action == PacketType.Pvp_Arena_Battle_Move || action == PacketType.Pvp_Arena_Battle_ChangeHero) && (int)user["user_uid"] != _rivalUid)
                        _playerPos = body;
                    else if (action == PacketType.Pvp_Arena_Battle_SetDamage)
                    {
                        if ((int)body["damage"] > 0)
                            _arenaHitBy[(int)body["target_uid"]] = uid;
                        if ((int)body["target_uid"] == _rivalUid)
                            _rivalHp -= (int)body["damage"];
                    }
                    foreach (NetworkStream other in _arena.Keys.Where(s => s != _from).ToArray())
                        SendTo(other, action, body);
                    return null;
                });
            On(PacketType.Pvp_Arena_Battle_UserRebirth, p =>
            {
                JObject user;
                DateTime dead;
                if (!_arena.TryGetValue(_from, out user) || !_arenaDead.TryGetValue((int)user["user_uid"], out dead))
                    return null;
                if (DateTime.Now < dead.AddSeconds(RebirthSeconds))
                    return new S2C_Pvp_Arena_Battle_UserRebirth { result = (int)PAUserResponeResult.kWaitTime };
                _arenaDead.Remove((int)user["user_uid"]);
                S2C_Pvp_Arena_Battle_UserRebirth back = new S2C_Pvp_Arena_Battle_UserRebirth { user_uid = (int)user["user_uid"], start_zone_index = (int)user["start_zone_index"] };
                foreach (NetworkStream other in _arena.Keys.Where(s => s != _from).ToArray())
                    SendTo(other, PacketType.Pvp_Arena_Battle_UserRebirth, back);
                return back;
            });
        }

        /// <summary>Each player's place (one more than those with more kills) and its points; the room empties.</summary>
        void ArenaEnd()
        {
            PvpArenaRankPointGetTableData points = Table<PvpArenaRankPointGetTableData>.DataList[0];
            foreach (KeyValuePair<NetworkStream, JObject> user in _arena.ToArray())
            {
                int rank = 1 + _arena.Values.Count(u => (int)u["killCount"] > (int)user.Value["killCount"]);
                int point = (int)typeof(PvpArenaRankPointGetTableData).GetField("GetPoint" + rank).GetValue(points);
                if ((int)user.Value["user_uid"] != _rivalUid)
                    Account["pvp_arena"]["season_point"] = (int)Account["pvp_arena"]["season_point"] + point;
                SendTo(user.Key, PacketType.Pvp_Arena_Battle_End, new S2C_Pvp_Arena_Battle_End { rank = rank, rank_point = point });
            }
            _arena.Clear();
        }

        /// <summary>A packet to one connection; a connection that is gone leaves the room.</summary>
        void SendTo(NetworkStream to, PacketType type, object body)
        {
            CPacket packet = new CPacket();
            packet.AddBsonPacket(body, type);
            try
            {
                lock (to)
                    to.Write(packet.GetBuffer(), 0, packet.Size);
            }
            catch (Exception)
            {
                _arena.Remove(to);
            }
        }

        void RivalLoop()
        {
            Thread.Sleep(500);
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, Port);
                    NetworkStream stream = client.GetStream();
                    new Thread(() => { try { stream.CopyTo(System.IO.Stream.Null); } catch (Exception) { } }) { IsBackground = true }.Start();
                    HeroInfo hero;
                    lock (Account)
                    {
                        hero = Rival["heroes"][0].ToObject<HeroInfo>();
                        _rivalHp = hero.HPFormula(hero.level, hero.enchant, true) * Table<GlobalTableData>.GetProperty("PvpArenaHPRate").Note / 10000;
                        _playerPos = null;
                        _rivalUid = -1;
                        SendTo(stream, PacketType.Pvp_Arena_Battle_Ready, new C2S_Pvp_Arena_Battle_Ready { user_id = (string)Rival["enemy_user_uid"] });
                    }
                    int hp = _rivalHp;
                    DateTime dead;
                    for (bool first = true, down = false, buff = false; ; first = false)
                    {
                        Thread.Sleep(1000);
                        lock (Account)
                        {
                            JObject player = _arena.Values.FirstOrDefault(u => (int)u["user_uid"] != _rivalUid);
                            if (player == null || _listener == null)
                                return;
                            if (DateTime.Now >= _arenaEndAt)
                            {
                                ArenaEnd();
                                return;
                            }
                            if (!down && _rivalHp <= 0)
                                SendTo(stream, PacketType.Pvp_Arena_Battle_UserDead, new C2S_Pvp_Arena_Battle_UserDead());
                            else if (down && _arenaDead.TryGetValue(_rivalUid, out dead) && DateTime.Now >= dead.AddSeconds(RebirthSeconds))
                            {
                                SendTo(stream, PacketType.Pvp_Arena_Battle_UserRebirth, new C2S_Pvp_Arena_Battle_UserRebirth());
                                _rivalHp = hp;
                            }
                            if (!buff && _playerPos != null)
                            {
                                buff = true;
                                SkillInfoTableData skill = Table<SkillInfoTableData>.DataList.First(s => s.OptionList.Any(o => o.option_Kind == SkillOptionKind.kBuff));
                                foreach (NetworkStream to in _arena.Keys.ToArray())
                                    SendTo(to, PacketType.Pvp_Arena_Battle_CreateBuff, new S2C_Pvp_Arena_Battle_CreateBuff { buff_table_id = skill.ID, x = (float)_playerPos["x"], y = (float)_playerPos["y"], z = (float)_playerPos["z"] });
                            }
                            down = _rivalHp <= 0;
                            int uid = (int)player["user_uid"];
                            if (down || _arenaDead.ContainsKey(uid))
                                continue;
                            if (first)
                                SendTo(stream, PacketType.Pvp_Arena_Battle_ChangeTarget, new C2S_Pvp_Arena_Battle_ChangeTarget { target_uid = uid });
                            if (_playerPos != null)
                                SendTo(stream, PacketType.Pvp_Arena_Battle_Move, new C2S_Pvp_Arena_Battle_Move { x = (float)_playerPos["x"], y = (float)_playerPos["y"], z = (float)_playerPos["z"], target_uid = uid });
                            SendTo(stream, PacketType.Pvp_Arena_Battle_SetDamage, new C2S_Pvp_Arena_Battle_SetDamage { target_uid = uid, damage = hero.AttackFormula(hero.level, hero.enchant, true), play_hit_animation = true });
                        }
                    }
                }
            }
            catch (Exception)
            {
                // the server was stopped
            }
        }
    }
}
