using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The way into guilds: a player without a guild sees the guilds to join and the way to make
/// one; a player with a guild gets the guild's info and goes on to the guild screen.
/// </summary>
public class GuildMainUI : MonoBehaviour
{
	/// <summary>
	/// One guild that can be joined.
	/// </summary>
	public class GuildListSlot : MonoBehaviour
	{
		public S2C_Guild_List.Guild _guild;

		public UILabel _label_Name;
		public UILabel _label_Level;
		public UILabel _label_MemberCount;
		public UISprite _sprite_Mark;

		public void SetInfo(S2C_Guild_List.Guild guild)
		{
			_guild = guild;
			_label_Name.text = guild.guild_name;
			_label_Level.text = string.Format("Lv{0}", guild.guild_level);
			_label_MemberCount.text = string.Format("{0}/{1}", guild.member_count, Table<GlobalTableData>.GetProperty("GuildMemberMaxCount").Note);
			GuildMarkTableData mark = System.Array.Find(Table<GuildMarkTableData>.DataList, val => val.Mark_ID == guild.mark_id);
			_sprite_Mark.spriteName = mark != null ? mark.Mark_Icon : string.Empty;
		}

		public void OnClickJoin()
		{
			GuildMainUI.Instance.Send_C2S_Guild_Join(_guild);
		}
	}

	public static GuildMainUI Instance;

	public GameObject _uiObj;
	public GameObject _guildSlotRes;
	public UITable _guildTable;
	public UILabel _label_NoGuild;

	List<GuildListSlot> _slots = new List<GuildListSlot>();

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);

		PacketManager.Instance.AddPacket(PacketType.Guild_Info, Recv_S2C_Guild_Info);
		PacketManager.Instance.AddPacket(PacketType.Guild_List, Recv_S2C_Guild_List);
		PacketManager.Instance.AddPacket(PacketType.Guild_Join, Recv_S2C_Guild_Join);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		_uiObj.SetActive(true);
		if (MainLobbyUI.Instance != null)
			MainLobbyUI.Instance.Hide();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildMainUI);

		CPacket packet = new CPacket();
		packet.AddBsonPacket(new C2S_Guild_List(), PacketType.Guild_List);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Send_C2S_Guild_Info()
	{
		Send_C2S_Guild_Info(UserInfo.Instance.UserInfoData.guild_id);
	}

	public void Send_C2S_Guild_Info(string guildId)
	{
		C2S_Guild_Info data = new C2S_Guild_Info();
		data.guild_id = guildId;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Guild_Info);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Guild_Info(CPacket packet)
	{
		S2C_Guild_Info data = packet.GetBsonPacket<S2C_Guild_Info>();
		if (data.result != 0)
		{
			// No guild any more: the player chooses a guild again.
			Show();
			return;
		}

		if (MainLobbyUI.Instance != null)
			MainLobbyUI.Instance.Hide();
		// The guild screen sits on this one, whose list is hidden; the shop's return looks for it.
		gameObject.SetActive(true);
		_uiObj.SetActive(false);
		GuildUI.Instance.GuildInfo = data;
		GuildUI.Instance.Show();
	}

	void Recv_S2C_Guild_List(CPacket packet)
	{
		S2C_Guild_List data = packet.GetBsonPacket<S2C_Guild_List>();
		S2C_Guild_List.Guild[] guilds = data.guild_list ?? new S2C_Guild_List.Guild[0];

		GameUtil.ShowSlots(_slots, guilds.Length, _guildTable.gameObject, _guildSlotRes);
		for (int i = 0; i < guilds.Length; i++)
		{
			_slots[i].SetInfo(guilds[i]);
		}
		_label_NoGuild.gameObject.SetActive(guilds.Length == 0);
		_guildTable.Reposition();
	}

	/// <summary>
	/// A full guild is refused at once; the server checks the rest.
	/// </summary>
	public void Send_C2S_Guild_Join(S2C_Guild_List.Guild guild)
	{
		if (guild.member_count >= Table<GlobalTableData>.GetProperty("GuildMemberMaxCount").Note)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Join_Full"));
			return;
		}

		C2S_Guild_Join data = new C2S_Guild_Join();
		data.guild_id = guild.guild_id;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Guild_Join);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Guild_Join(CPacket packet)
	{
		S2C_Guild_Join data = packet.GetBsonPacket<S2C_Guild_Join>();
		if (data.result != 0)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage(data.result == 1 ? "Msg_Guild_Join_Full" : "Msg_Guild_Join_Fail"));
			return;
		}

		UserInfo.Instance.UserInfoData.guild_id = data.guild_id;
		UserInfo.Instance.SendUserInfo();
		Send_C2S_Guild_Info(data.guild_id);
	}

	public void OnClickMakeGuild()
	{
		GuildMakeUI.Instance.Show(GuildMakeUI.GuildMakeType.kMake);
	}

	public void OnClickClose()
	{
		Hide();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
		MainLobbyUI.Instance.Show();
	}
}
