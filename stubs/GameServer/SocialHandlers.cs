// Stand-in for the game server's user info, mail, friend, achievement, event, chat and hero
// assessment requests ("user", "mails", "friends", "friend_requests", "recommended_friends",
// "achievements", "events", "gather_events", "hero_assessments" in the account). There are no other
// players: requests to them are answered and go no further, chat is echoed back to the sender.
// Decided here by the simplest reading of the tables: a mail gives what its table_type and
// table_id name (a hero pick ticket gives nothing more: the hero came with the pick); an
// achievement reward gives its AchievementTable row's item, hero and account experience (levelled as
// a clear's); friendship points are one heart per friend; attendance counts days without rewards;
// a gather event's reward takes the need_count its entry names and gives its reward_item.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>
        /// Registers the user info, mail, friend, achievement, event and chat handlers, where other
        /// players exist only as entries in the account's friend, request and recommendation lists.
        /// Fetching a mail gives its content through Give, except for an item whose type is
        /// kSelectHero, and then removes the mail; FetchAll copies the list with ToList first,
        /// because each Fetch removes its mail from that list. Accepting a friend request moves the
        /// entry from the requests to the friends, and Someone_Hero builds a one-hero party from
        /// that entry's representative hero fields. Attendance compares a UTC date string, so it
        /// counts each day only once. A sent chat message goes back to the sender as a Chat_Recv
        /// push.
        /// </summary>
        void SocialHandlers()
        {
            Entry(PacketType.User_Info, "user");
            On(PacketType.Tutorial_Skip, p =>
            {
                Account["login"]["tutorial"] = -1L;
                return Result(0);
            });
            On(PacketType.Mail_New, p => new S2C_Mail_New { result = 0, new_count = Account.List("mails").Count });
            List(PacketType.Mail_List, "mail_list", "mails");
            On(PacketType.Mail_Fetch, p =>
            {
                JObject mail = Account.Find("mails", Read<C2S_Mail_Fetch>(p).uid);
                return mail == null ? Result(ServerError) : new S2C_Mail_Fetch { result = 0, fetch_count = Fetch(mail) };
            });
            On(PacketType.Mail_FetchAll, p => new S2C_Mail_Fetch { result = 0, fetch_count = Account.List("mails").OfType<JObject>().ToList().Sum(Fetch) });
            List(PacketType.Friend_List_Mine, "friend_list", "friends");
            List(PacketType.Friend_Request_List, "friend_request_list", "friend_requests");
            List(PacketType.Friend_List_Recommand, "find_friend_list", "recommended_friends");
            On(PacketType.Friend_Find, p =>
            {
                string name = Read<C2S_FriendFind>(p).nickname;
                JObject friend = Account.Find("friends", name, "nickname");
                JObject other = friend ?? Account.Find("recommended_friends", name, "nickname") ?? Account.Find("friend_requests", name, "nickname");
                if (other == null)
                    return Result((int)FriendFindResult.kNotFound);
                return new JObject { ["result"] = (int)(friend != null ? FriendFindResult.kAlreadyFriend : FriendFindResult.kSuccess), ["friend_data"] = other.DeepClone() };
            });
            On(PacketType.Friend_Request_Other, p => Result(0));
            On(PacketType.Friend_Request_Answer, p =>
            {
                C2S_FriendRequestAnswer answer = Read<C2S_FriendRequestAnswer>(p);
                JObject request = Account.Find("friend_requests", answer.request_user_uid, "user_uid");
                if (request == null)
                    return Result((int)FriendFindResult.kNotFound);
                request.Remove();
                if (answer.answer)
                    Account.List("friends").Add(request);
                return new JObject { ["result"] = 0, ["friend_data"] = request.DeepClone() };
            });
            On(PacketType.Friend_Send_Point, p =>
            {
                JObject friend = Account.Find("friends", Read<C2S_FriendSendPoint>(p).friend_user_uid, "user_uid");
                if (friend == null || (bool)friend["is_send_point"])
                    return Result((int)SendFriendshipPointResult.kWaitTime);
                friend["is_send_point"] = true;
                return Result(0);
            });
            On(PacketType.Friend_Send_All, p =>
            {
                foreach (JObject friend in Account.List("friends").OfType<JObject>())
                    friend["is_send_point"] = true;
                return Result(0);
            });
            On(PacketType.Friend_Delete, p =>
            {
                JObject friend = Account.Find("friends", Read<C2S_FriendDelete>(p).friend_user_uid, "user_uid");
                if (friend == null)
                    return Result(1);
                friend.Remove();
                return Result(0);
            });
            On(PacketType.Someone_Hero, p =>
            {
                string uid = Read<C2S_Someone_Hero>(p).user_uid;
                JObject other = Account.Find("friends", uid, "user_uid") ?? Account.Find("recommended_friends", uid, "user_uid") ?? Account.Find("friend_requests", uid, "user_uid");
                if (other == null)
                    return new JObject { ["heros"] = new JArray(), ["party"] = new JArray(new JArray(0, 0, 0), new JArray(0, 0, 0), new JArray(0, 0, 0)) };
                JObject hero = new JObject
                {
                    ["uid"] = 1, ["hero_table_id"] = other["rep_chr_table_id"], ["level"] = other["hero_level"], ["enchant"] = other["hero_enchant"],
                    ["trans_level"] = other["trans_level"], ["attribute_id"] = other["hero_attribute_id"],
                };
                return new JObject { ["heros"] = new JArray(hero), ["party"] = new JArray(new JArray(1, 0, 0), new JArray(0, 0, 0), new JArray(0, 0, 0)) };
            });
            On(PacketType.Book_Hero_Assess_Data, p =>
            {
                int id = Read<C2S_Book_Hero_Assess_Data>(p).hero_table_id;
                JObject reply = (JObject)(Account.Find("hero_assessments", id, "hero_table_id")?.DeepClone() ?? new JObject { ["hero_table_id"] = id });
                reply["result"] = 0;
                return reply;
            });
            On(PacketType.Achieve_List, p => new JObject { ["infos"] = Account.List("achievements").DeepClone(), ["update_time"] = Now });
            On(PacketType.Achieve_List_Extend, p => new JObject
            {
                ["datas"] = JArray.FromObject((Read<C2S_Achieve_List_Extend>(p).ids ?? new int[0]).Select(Table<AchievementTableData>.GetProperty).Where(r => r != null)),
            });
            On(PacketType.Achieve_Reward, p =>
            {
                int id = Read<C2S_Achieve_Reward>(p).id;
                JObject info = Account.Find("achievements", id, "id");
                AchievementTableData row = Table<AchievementTableData>.GetProperty(id);
                if (info == null || row == null)
                    return Result(ServerError);
                if (!(bool)info["reward"])
                    return Result((int)info["status"] == 2 ? 1 : 2);
                if (row.ItemID > 0)
                    AddItem(row.ItemID, row.ItemCount);
                AddAccountExp(row.AccountEXP);
                if (row.HeroID > 0)
                    Account.List("heroes").Add(NewHero(row.HeroID));
                info["reward"] = false;
                info["status"] = 2;
                info["update_time"] = Now;
                return Result(0);
            });
            Entry(PacketType.Event_List, "events");
            List(PacketType.Event_Gather_List, "gather_list", "gather_events");
            On(PacketType.Event_Gather_RankRewardList, p => Result(0));
            On(PacketType.Event_Gather_GetReward, p =>
            {
                JObject gather = Account.Find("gather_events", Read<C2S_Event_Gather_GetReward>(p).event_id, "event_id");
                if (gather == null || (int)gather["gather_count"] < (int)gather["need_count"])
                    return Result(1);
                gather["gather_count"] = (int)gather["gather_count"] - (int)gather["need_count"];
                AddItem((int)gather["reward_item_id"], (int)gather["reward_item_count"]);
                return new S2C_Event_Gather_GetReward { result = 0, reward_item_id = (int)gather["reward_item_id"], reward_item_count = (int)gather["reward_item_count"] };
            });
            On(PacketType.Event_Popup, p => new JObject { ["result"] = 0, ["popup_ids"] = new JArray() });
            On(PacketType.Event_Count, p => Result(0));
            On(PacketType.Attend_Event, p =>
            {
                string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
                if ((string)User["attend_date"] != today)
                {
                    User["attend_date"] = today;
                    User["attend_day"] = (int)(User["attend_day"] ?? 0) + 1;
                }
                return new S2C_AttendEvent { result = 0, attend_day = (int)User["attend_day"] };
            });
            On(PacketType.Contents_Switch, p => new JObject { ["result"] = 0, ["off_contents"] = new JArray() });
            On(PacketType.Chat_Channel, p => new S2C_Chat_Channel { result = ChattingUI.ResultType.kSuccess, channel = Read<C2S_Chat_Channel>(p).channel });
            On(PacketType.Chat_Send, p =>
            {
                C2S_Chat_Send chat = Read<C2S_Chat_Send>(p);
                return new Push(PacketType.Chat_Recv, new S2C_Chat_Recv { type = chat.type, userID = (string)Account["login"]["userID"], userName = (string)User["nickname"], recvChatMsg = chat.sendMsg });
            });
            On(PacketType.Chat_Notice, p => new S2C_Chat_Notice { notice = (string)Account["chat_notice"] ?? string.Empty });
            On(PacketType.Chat_Guild_Notice, p => new S2C_Chat_Guild_Notice { notice = (string)Guild?["notice"] ?? string.Empty });
        }

        /// <summary>Gives a mail's content and removes the mail; one fetched.</summary>
        int Fetch(JObject mail)
        {
            ItemTableData item = Table<ItemTableData>.GetProperty((int)mail["table_id"]);
            if ((int)mail["table_type"] != (int)MailUI.TableType.kItem || item == null || item.ItemType != ItemTypeEnum.kSelectHero)
                Give((int)mail["table_type"], (int)mail["table_id"], (int)mail["count"]);
            mail.Remove();
            return 1;
        }
    }
}
