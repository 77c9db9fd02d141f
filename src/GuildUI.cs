/*
 * Fills the guild screen from the S2C_Guild_Info set through GuildInfo. UpdateUI draws the header,
 * then the member list, the skills and the attendance, from that object and from static tables.
 * Attendance and appointment requests go to the server; their handlers patch _guildInfo locally or
 * ask GuildMainUI to fetch the guild again. The guild battle packets are registered here, and this
 * class notes the battle phase or starts the battle before handing the same packet to
 * GuildBattleUI.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's guild: its name, mark, level and experience (guild level table), its members with
/// their ranks (the master appoints), its skills (guild skill table), today's attendance and its
/// reward (guild attendance reward table), and the ways to the guild battle and guild support.
/// Member grades: 2 master, 1 sub-master, 0 member.
/// </summary>
public class GuildUI : MonoBehaviour
{
	public const int kGradeMaster = 2;
	public const int kGradeSubMaster = 1;
	/// <summary>
	/// Selects the guild's rows in the attendance reward table.
	/// </summary>
	public const int kAttendTypeGuild = 1;

	/// <summary>
	/// One member row, with the appointment button for the master.
	/// </summary>
	public class GuildMemberSlot : MonoBehaviour
	{
		public S2C_Guild_Info.Member _member;

		public UILabel _label_Nickname;
		public UILabel _label_Level;
		public UILabel _label_ConnectTime;
		public UISprite _sprite_Grade;
		public UISprite _sprite_Hero;

		public void SetInfo(S2C_Guild_Info.Member member)
		{
			_member = member;
			_label_Nickname.text = member.nickname;
			_label_Level.text = string.Format("Lv{0}", member.level);
			_label_ConnectTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_lastConnectTime"), GameUtil.GetTimeString(member.last_connect_time));
			// Master, sub-master and all other grades each get their own badge sprite.
			_sprite_Grade.spriteName = member.grade == kGradeMaster ? "Guild_CrewGrade_04" : member.grade == kGradeSubMaster ? "Guild_CrewGrade_03" : "Guild_CrewGrade_01";
			// The member's representative hero icon; empty when the hero row is missing.
			HeroTableData hero = Table<HeroTableData>.GetProperty(member.rep_chr_table_id);
			_sprite_Hero.spriteName = hero != null ? hero.IconID : string.Empty;
		}

		public void OnClickAppoint()
		{
			GuildUI.Instance.OnClickAppoint(_member);
		}
	}

	public static GuildUI Instance;

	public GameObject obj_guild_area;
	public GameObject obj_normal_area;
	public GameObject obj_guild_infoUI;
	public UISprite sp_info_bg;
	public UISprite sp_info_back_bg;

	public UILabel label_guild_name;
	public UILabel label_guild_level;
	public UILabel label_guild_exp;
	public UISprite sprite_guild_exp;
	public UISprite sprite_guild_mark;
	public UILabel label_notice;
	public UILabel label_member_count;
	public GameObject memberSlotRes;
	public UITable memberTable;
	public UILabel[] label_skill;
	public UISprite[] sprite_skill;
	public UILabel label_attend_count;
	public UISprite sprite_attend_reward;
	public UILabel label_attend_reward;
	public UIButton btn_attend;

	/// <summary>
	/// While this is null, UpdateUI returns without touching the screen.
	/// </summary>
	S2C_Guild_Info _guildInfo;
	public S2C_Guild_Info GuildInfo
	{
		get { return _guildInfo; }
		set { _guildInfo = value; }
	}

	List<GuildMemberSlot> _memberSlots = new List<GuildMemberSlot>();

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);

		PacketManager.Instance.AddPacket(PacketType.Guild_Battle_Town_Info, Recv_S2C_Guild_Battle_Town_Info);
		PacketManager.Instance.AddPacket(PacketType.Guild_Battle_Town_Start, Recv_S2C_Guild_Battle_Town_Start);
		PacketManager.Instance.AddPacket(PacketType.Guild_Member_Appoint, Recv_S2C_Guild_Member_Appoint);
		PacketManager.Instance.AddPacket(PacketType.Guild_Attend, Recv_S2C_Guild_Attend);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		obj_guild_area.SetActive(true);
		obj_normal_area.SetActive(true);
		obj_guild_infoUI.SetActive(true);
		sp_info_bg.gameObject.SetActive(true);
		sp_info_back_bg.gameObject.SetActive(true);
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildMainUI);
		UpdateUI();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void UpdateUI()
	{
		if (_guildInfo == null)
			return;

		label_guild_name.text = _guildInfo.guild_name;
		label_guild_level.text = string.Format("Lv{0}", _guildInfo.guild_level);
		// A missing next-level row means the guild is at its top level, shown as MAX with a full
		// bar.
		GuildLevelTableData next = GuildLevelTable.GetLevelProperty(_guildInfo.guild_level + 1);
		label_guild_exp.text = next != null ? string.Format("{0}/{1}", _guildInfo.guild_exp, next.Exp) : "MAX";
		// guild_exp 300 against a next Exp of 1000 shows "300/1000" and fills 0.3; experience
		// above the target clamps to 1.
		sprite_guild_exp.fillAmount = next != null && next.Exp > 0 ? Mathf.Clamp01((float)_guildInfo.guild_exp / next.Exp) : 1f;

		// Found by Mark_ID, matching what GuildMakeUI sends when it creates the guild.
		GuildMarkTableData mark = System.Array.Find(Table<GuildMarkTableData>.DataList, val => val.Mark_ID == _guildInfo.mark_id);
		sprite_guild_mark.spriteName = mark != null ? mark.Mark_Icon : string.Empty;
		label_notice.text = _guildInfo.notice;

		UpdateMembers();
		UpdateSkills();
		UpdateAttend();
	}

	void UpdateMembers()
	{
		// A sorted copy is made, so the order of the received array is left alone.
		S2C_Guild_Info.Member[] members = _guildInfo.members ?? new S2C_Guild_Info.Member[0];
		List<S2C_Guild_Info.Member> list = new List<S2C_Guild_Info.Member>(members);
		// Higher ranks first, then by level.
		list.Sort((a, b) => a.grade != b.grade ? b.grade.CompareTo(a.grade) : b.level.CompareTo(a.level));

		// The loop below indexes _memberSlots up to list.Count - 1, so ShowSlots must leave at
		// least that many slots.
		GameUtil.ShowSlots(_memberSlots, list.Count, memberTable.gameObject, memberSlotRes);
		for (int i = 0; i < list.Count; i++)
		{
			_memberSlots[i].SetInfo(list[i]);
		}
		memberTable.Reposition();

		// The cap is the Note of the GuildMemberMaxCount global row.
		label_member_count.text = string.Format("{0}/{1}", list.Count, Table<GlobalTableData>.GetProperty("GuildMemberMaxCount").Note);
	}

	/// <summary>
	/// Each skill line starts at its grade-0 row; the guild's skill in force is found along the
	/// row's Next_ID chain.
	/// </summary>
	void UpdateSkills()
	{
		List<GuildSkillData> skills = GuildSkillTable.GetDefaultData();
		// With no guild skill data, buffs is null and every line shows its first row.
		GuildBuff[] buffs = UserInfo.Instance.Guild_Skill != null ? UserInfo.Instance.Guild_Skill.guildBuff : null;
		for (int i = 0; i < label_skill.Length; i++)
		{
			// label_skill and sprite_skill are walked together and must have the same length;
			// entries beyond the number of skill lines are hidden.
			bool has = i < skills.Count;
			label_skill[i].gameObject.SetActive(has);
			sprite_skill[i].gameObject.SetActive(has);
			if (!has)
				continue;

			GuildSkillData current = GetCurrentSkill(skills[i], buffs);
			sprite_skill[i].spriteName = current.Icon;
			label_skill[i].text = string.Format("{0} Lv{1}", current.Name, current.Grade);
		}
	}

	/// <summary>
	/// Walks from first along Next_ID and returns the first row whose ID appears among the buffs.
	/// For a chain 101 → 102 → 103 with buff 102 it returns 102. The walk stops at Next_ID 0 or a
	/// missing row, and then returns first.
	/// </summary>
	public static GuildSkillData GetCurrentSkill(GuildSkillData first, GuildBuff[] buffs)
	{
		GuildSkillData row = first;
		while (row != null)
		{
			// Copies the current row for the predicate so it tests this step's ID.
			GuildSkillData at = row;
			if (buffs != null && System.Array.Exists(buffs, val => val.skill_id == at.ID))
				return row;
			row = row.Next_ID != 0 ? Table<GuildSkillData>.GetProperty(row.Next_ID) : null;
		}
		return first;
	}

	/// <summary>
	/// The reward row whose attendance range holds today's attendance count.
	/// </summary>
	public static GuildAttendRewardData GetAttendReward(int attendCount)
	{
		// Both bounds are inclusive: with rows 1–5 and 6–10, a count of 5 takes the first row; a
		// count outside every band gives null.
		return System.Array.Find(GuildAttendRewardTable.GetRewardType(kAttendTypeGuild), val => val.Attend_Min <= attendCount && attendCount <= val.Attend_Max);
	}

	void UpdateAttend()
	{
		label_attend_count.text = _guildInfo.attend_count.ToString();
		GuildAttendRewardData reward = GetAttendReward(_guildInfo.attend_count);
		sprite_attend_reward.spriteName = reward != null ? reward.Reward_Icon : string.Empty;
		label_attend_reward.text = reward != null ? reward.ToolTip : string.Empty;
		// Disabled once today's attendance is recorded.
		btn_attend.isEnabled = !_guildInfo.is_attend;
	}

	public void OnClickAttend()
	{
		// Without guild info the same "already attended" message is shown.
		if (_guildInfo == null || _guildInfo.is_attend)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guild_Attend_Already"));
			return;
		}

		C2S_Guild_Attend data = new C2S_Guild_Attend();
		data.guild_id = _guildInfo.guild_id;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Guild_Attend);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Guild_Attend(CPacket packet)
	{
		S2C_Guild_Attend data = packet.GetBsonPacket<S2C_Guild_Attend>();
		if (data.result != 0)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guild_Attend_Already"));
			return;
		}

		// The local info is patched rather than fetched again, and the reward is taken from the
		// new count.
		_guildInfo.is_attend = true;
		_guildInfo.attend_count = data.attend_count;
		UpdateAttend();

		GuildAttendRewardData reward = GetAttendReward(data.attend_count);
		// The reward message needs both a reward row and its item row; user info is refreshed in
		// every success case.
		ItemTableData item = reward != null ? Table<ItemTableData>.GetProperty(reward.Item_ID1) : null;
		if (item != null)
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxGetItem"), item.Name, reward.Item_Count1));
		UserInfo.Instance.SendUserInfo();
	}

	/// <summary>
	/// Only the master appoints, and never themself.
	/// </summary>
	public void OnClickAppoint(S2C_Guild_Info.Member member)
	{
		// my_grade is the player's own grade in the guild.
		if (_guildInfo.my_grade != kGradeMaster)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Appoint_NoMaster"));
			return;
		}
		// Without a login result the self check is skipped.
		if (ClientSocket.Instance._loginResult != null && member.user_uid == ClientSocket.Instance._loginResult.userID)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Appoint_Self"));
			return;
		}
		GuildAppointUI.Instance.Show(member.user_uid, member.nickname, member.grade);
	}

	/// <summary>
	/// A guild has as many sub-masters as its table allows; naming the master hands the rank
	/// over.
	/// </summary>
	public void Send_C2S_Guild_Member_Appoint(string userUid, int grade, string nickname)
	{
		// Appointing a member to the grade they already hold just closes the popup; an unknown uid
		// goes on to the checks.
		S2C_Guild_Info.Member member = System.Array.Find(_guildInfo.members, val => val.user_uid == userUid);
		if (member != null && member.grade == grade)
		{
			GuildAppointUI.Instance.Hide();
			return;
		}
		// Counts the current sub-masters against the Note of GuildSubMasterMaxCount: with a cap of
		// 2 and two sub-masters, a third is refused. Other grades are not limited here.
		if (grade == kGradeSubMaster &&
		    System.Array.FindAll(_guildInfo.members, val => val.grade == kGradeSubMaster).Length >= Table<GlobalTableData>.GetProperty("GuildSubMasterMaxCount").Note)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Appoint_SubMasterFull"));
			return;
		}

		C2S_Guild_Member_Appoint data = new C2S_Guild_Member_Appoint();
		data.guild_id = _guildInfo.guild_id;
		data.user_uid = userUid;
		data.grade = grade;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Guild_Member_Appoint);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Guild_Member_Appoint(CPacket packet)
	{
		S2C_Guild_Member_Appoint data = packet.GetBsonPacket<S2C_Guild_Member_Appoint>();
		// The popup closes whatever the result.
		GuildAppointUI.Instance.Hide();
		if (data.result != 0)
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), data.result));
			return;
		}

		MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Appoint_Success"));
		// The guild is fetched again so the new ranks show.
		GuildMainUI.Instance.Send_C2S_Guild_Info();
	}

	public void OnClickGuildBattle()
	{
		Send_C2S_Guild_Battle_Town_Info();
	}

	public void OnClickGuildSupport()
	{
		GuildSupportUI.Instance.Show(GuildSupportUI.ShowFromEnum.kGuildUI);
	}

	public void Send_C2S_Guild_Battle_Town_Info()
	{
		GuildBattleUI.Instance.Send_C2S_Guild_Battle_Info(UserInfo.Instance.UserInfoData.guild_id);
	}

	/// <summary>
	/// The battle info sets the guild battle screen's phase and opens it.
	/// </summary>
	void Recv_S2C_Guild_Battle_Town_Info(CPacket packet)
	{
		S2C_Guild_Battle_Town_Info data = packet.GetBsonPacket<S2C_Guild_Battle_Town_Info>();
		// The phase is set from the int before the same packet is passed on, so GuildBattleUI
		// already sees it when it handles the info.
		if (data != null)
			GuildBattleUI.Instance._state = (GuildBattleState)data.guild_battle_state;
		GuildBattleUI.Instance.Recv_S2C_Guild_Battle_Info(packet);
	}

	/// <summary>
	/// A started guild battle loads the enemy castle like a raid.
	/// </summary>
	void Recv_S2C_Guild_Battle_Town_Start(CPacket packet)
	{
		S2C_Guild_Battle_Town_Start data = packet.GetBsonPacket<S2C_Guild_Battle_Town_Start>();
		// Only kSuccess starts the battle; the packet is always forwarded, so GuildBattleUI also
		// handles the failure codes.
		if (data != null && data.guild_battle_start_result == (int)GuildBattleStartResult.kSuccess)
			TownBattleManager.Instance.SetGuildBattleStart(data);
		GuildBattleUI.Instance.Recv_S2C_Guild_Battle_Start(packet);
	}

	public void OnClickClose()
	{
		Hide();
		// Closing also closes GuildMainUI.
		GuildMainUI.Instance.OnClickClose();
	}
}
