// Stand-in for the game server's login and account requests: CDN info, login, nickname, login
// notice, tutorial steps, options. The account's "login" entry holds what S2C_Login sends, "new_sign"
// the lobby's badge bits (none when missing).
// Decided here: a login always succeeds (kEmptyNickname while the account has no nickname), the
// login notice is inactive unless the account lists one, any nickname that is not empty is taken.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        void LoginHandlers()
        {
            // A ping only keeps the connection alive: the client waits for no answer and has no handler for one.
            On(PacketType.Ping, p => null);
            On(PacketType.CDNInfo, p => new S2C_CDNInfo { address = (string)Account["cdn"] ?? "http://127.0.0.1/cdn/", ui_present = true });
            On(PacketType.Login, p =>
            {
                _game = _from;
                JObject login = (JObject)Account["login"].DeepClone();
                login["result"] = string.IsNullOrEmpty((string)User["nickname"]) ? (int)LoginResult.kEmptyNickname : (int)LoginResult.kLoginSuccess;
                return login;
            });
            On(PacketType.User_Nickname, p =>
            {
                C2S_MakeNickname make = Read<C2S_MakeNickname>(p);
                if (string.IsNullOrEmpty(make.nickname))
                    return Result((int)MakeNicknameResult.kInvalidNickname);
                if (!string.IsNullOrEmpty((string)User["nickname"]))
                    return Result((int)MakeNicknameResult.kAlreadyMakeNickname);
                User["nickname"] = make.nickname;
                return new S2C_MakeNickname { result = 0, nickname_no = (long)Account["login"]["nickname_no"] };
            });
            On(PacketType.LoginNotice, p => Account["notice"] ?? new JObject { ["isActive"] = false });
            On(PacketType.Tutorial, p =>
            {
                Account["login"]["tutorial"] = (long)Account["login"]["tutorial"] | 1L << Read<C2S_Tutorial>(p).scenarioStep;
                return Result(0);
            });
            On(PacketType.ChangeCountry, p =>
            {
                User["country"] = Read<C2S_ChangeCountry>(p).country;
                return Result(0);
            });
            On(PacketType.Change_Push, p => Result(0));
            On(PacketType.Lobby_NewSign, p => new S2C_Lobby_NewSign { newSign = (int?)Account["new_sign"] ?? 0, update_time = Read<C2S_Lobby_NewSign>(p).update_time });
            // Leaving the game is answered, the stand-in's account stays for the next run.
            On(PacketType.GameUnRegister, p => Result(0));
            On(PacketType.StoveUnRegister, p => Result(0));
        }

        /// <summary>The user info entry of the account (what S2C_User_Info carries).</summary>
        JObject User
        {
            get { return (JObject)(Account["user"] ?? (Account["user"] = new JObject())); }
        }
    }
}
