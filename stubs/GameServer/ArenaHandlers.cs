// Stand-in for the arena match server: the join points the arena socket back here, where one room
// holds the players' arena connections. A player is told who else is in the room (the other's
// PAUserHeroInfo as Pvp_Arena_Battle_User_Info), and each action a player sends goes on to the
// others as it came, with the sender's user_uid. A player alone in the room gets the "rival" entry
// as opponent: a plain second arena connection (RivalLoop) that targets the player, moves to where
// the player last was and hits it once a second with its first hero's table attack, until the
// player is down, gone, or the rival's hero's table HP is spent.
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
        readonly HashSet<int> _arenaDead = new HashSet<int>();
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
                _arenaDead.Clear();
                if (rival)
                    _rivalUid = _arenaUid;
                if (!rival && _arena.Count == 1)
                    new Thread(RivalLoop) { IsBackground = true }.Start();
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
                    if (action == PacketType.Pvp_Arena_Battle_UserDead)
                        _arenaDead.Add((int)user["user_uid"]);
                    else if ((action == PacketType.Pvp_Arena_Battle_Move || action == PacketType.Pvp_Arena_Battle_ChangeHero) && (int)user["user_uid"] != _rivalUid)
                        _playerPos = body;
                    else if (action == PacketType.Pvp_Arena_Battle_SetDamage && (int)body["target_uid"] == _rivalUid)
                        _rivalHp -= (int)body["damage"];
                    foreach (NetworkStream other in _arena.Keys.Where(s => s != _from).ToArray())
                        SendTo(other, action, body);
                    return null;
                });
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
                    for (bool first = true; ; first = false)
                    {
                        Thread.Sleep(1000);
                        lock (Account)
                        {
                            JObject player = _arena.Values.FirstOrDefault(u => (int)u["user_uid"] != _rivalUid);
                            if (player == null || _arenaDead.Contains((int)player["user_uid"]) || _rivalHp <= 0 || _listener == null)
                                return;
                            int uid = (int)player["user_uid"];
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
