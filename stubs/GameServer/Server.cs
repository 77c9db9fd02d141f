// Stand-in for the game server: a plain loopback server, not a rebuilt one. It reads the frames that
// CPacket writes, answers each request with the reply the client waits for (same PacketType, same
// sequence number, the S2C_ class the handler reads) and keeps one player's account in memory,
// loaded from account.json beside it. Actions change the account only as the request names them.
// A value only the real server decides takes the simplest reading of the game's tables, as each
// area file says at its top; a request it cannot serve is answered with result 99 (server error).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        public const int ServerError = 99;

        public int Port;
        public Account Account;

        TcpListener _listener;
        NetworkStream _game;
        readonly List<TcpClient> _clients = new List<TcpClient>();
        readonly Dictionary<PacketType, Func<CPacket, object>> _handlers = new Dictionary<PacketType, Func<CPacket, object>>();

        public Server(string accountFile = null)
        {
            Account = new Account(accountFile ?? Path.Combine(AppContext.BaseDirectory, "account.json"));
            LoginHandlers();
            HeroHandlers();
            ItemHandlers();
            TownHandlers();
            BattleHandlers();
            SocialHandlers();
            GuildHandlers();
            ShopHandlers();
        }

        /// <summary>Listens on 127.0.0.1; port 0 takes a free port, read back from Port.</summary>
        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            if (_listener != null)
                _listener.Stop();
            _listener = null;
            lock (_clients)
            {
                foreach (TcpClient client in _clients)
                    client.Close();
                _clients.Clear();
            }
        }

        void AcceptLoop()
        {
            try
            {
                while (_listener != null)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    client.NoDelay = true;
                    lock (_clients)
                        _clients.Add(client);
                    new Thread(() => ClientLoop(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // the listener was stopped
            }
        }

        /// <summary>Frames as ClientSocket writes them: Int32 size (header included), then the rest.</summary>
        void ClientLoop(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            byte[] size = new byte[4];
            try
            {
                while (ReadAll(stream, size, 4))
                {
                    int length = BitConverter.ToInt32(size, 0);
                    if (length < CPacket.HEADER_SIZE || length > 786420)
                        break;
                    byte[] frame = new byte[length];
                    Array.Copy(size, frame, 4);
                    if (!ReadAll(stream, frame, length - 4, 4))
                        break;
                    CPacket request = new CPacket();
                    request.SetBuffer(frame, 0, length);
                    _from = stream;
                    CPacket reply = Answer(request);
                    if (reply != null)
                        lock (stream)
                            stream.Write(reply.GetBuffer(), 0, reply.Size);
                }
            }
            catch (Exception)
            {
                // the client went away
            }
            client.Close();
            lock (_clients)
                _clients.Remove(client);
        }

        static bool ReadAll(Stream stream, byte[] buffer, int count, int offset = 0)
        {
            while (count > 0)
            {
                int read = stream.Read(buffer, offset, count);
                if (read <= 0)
                    return false;
                offset += read;
                count -= read;
            }
            return true;
        }

        /// <summary>A packet the server sends on its own (a kick), once, on the connection the game reads it
        /// from: an arena packet during a match on the player's arena connection, any other on the one that logged in.</summary>
        public void Send(PacketType type, object body)
        {
            lock (Account)
            {
                NetworkStream arena = _arena.FirstOrDefault(u => (int)u.Value["user_uid"] != _rivalUid).Key;
                SendTo(arena != null && type.ToString().StartsWith("Pvp_Arena_") ? arena : _game, type, body);
            }
        }

        /// <summary>The reply to one request, with the request's type and sequence number.</summary>
        public CPacket Answer(CPacket request)
        {
            object body;
            Func<CPacket, object> handler;
            lock (Account)
            {
                if (!_handlers.TryGetValue(request.getType(), out handler))
                    body = Result(ServerError);
                else
                {
                    try { body = handler(request); }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("[GameServer] " + request.getType() + ": " + e.Message);
                        body = Result(ServerError);
                    }
                }
            }
            if (body == null)
                return null;
            Push push = body as Push;
            CPacket reply = new CPacket();
            reply.AddBsonPacket(push != null ? push.Body : body, push != null ? push.Type : request.getType());
            reply.SetSequenceNumber(request.GetSequenceNumber());
            return reply;
        }

        /// <summary>A reply that goes out as another packet type (a chat line comes back as Chat_Recv).</summary>
        class Push
        {
            public readonly PacketType Type;
            public readonly object Body;

            public Push(PacketType type, object body)
            {
                Type = type;
                Body = body;
            }
        }

        void On(PacketType type, Func<CPacket, object> handler)
        {
            _handlers[type] = handler;
        }

        /// <summary>A reply that carries only its result code.</summary>
        static JObject Result(int result)
        {
            return new JObject { ["result"] = result };
        }

        static T Read<T>(CPacket request)
        {
            return request.GetBsonPacket<T>();
        }
    }
}
