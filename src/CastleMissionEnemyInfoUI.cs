/*
 * Shows the enemy side of a castle plunder mission and starts that mission on the server.
 * SetEneymyData fills the guardians, the gates, the six target buildings with their points, and
 * the stationed heroes from one target table row. SetMissionGradeLabel records the try count,
 * which picks either the start button or the paid restart button. OnClickMissionStart checks gems
 * and the main party before calling Send_C2S_Mission_Start, and the reply arrives in
 * Recv_S2C_Mission_Start as registered in Awake. Hide and OnClickMemberChange toggle the mission
 * map's building anchor so that this panel and the team screen can swap.
 */
using System;

using UnityEngine;

public class CastleMissionEnemyInfoUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the team screen reaches this panel through it.
	/// </summary>
	public static CastleMissionEnemyInfoUI Instance;

	public UILabel static_label_title;
	public UILabel static_label_guardian;
	public UILabel static_label_auto_skill_check;
	public UILabel static_label_auto_skill_explain;
	public UILabel static_label_member_change;

	public UILabel label_mission_start;
	public UILabel label_mission_restart;
	public UILabel label_mission_name;
	public UILabel label_mission_grade;
	public UILabel label_mission_point;
	public UILabel label_restart_need_gem;

	public UISprite sprite_mission_icon;
	public UISprite sprite_mission_reward_icon;
	public UILabel[] label_gate_lavel;
	public UISprite[] sprite_gate_icon;

	/// <summary>
	/// SetEneymyData fills six slots, one for each guardian ID and level pair in the target row.
	/// </summary>
	public GuardianGradeSlot[] guardian_list;

	/// <summary>
	/// Anchor under which LoadTargetObj parents the target building model.
	/// </summary>
	public Transform target_building_position;

	/// <summary>
	/// One of the six target buildings: its icon, its level, its mission coin reward and the hero
	/// cards stationed there.
	/// </summary>
	[Serializable]
	public class TownObjectData
	{
		public UISprite sp_obj_icon;
		public UISprite sp_resource_icon;
		public UILabel label_obj_level;
		public UILabel label_resource_count;

		public ManageHeroCard[] heros;
	}

	/// <summary>
	/// SetEneymyData indexes this 0 to 5, and index i matches ObjIDs[i], objPoints[i] and the
	/// Obj(i+1)HeroIDs array.
	/// </summary>
	public TownObjectData[] townObjectData;

	/// <summary>
	/// The last start reply from the server, kept after Recv_S2C_Mission_Start handles it and
	/// exposed through CastleMissionStart.
	/// </summary>
	S2C_Castle_Mission_Start _castle_mission_start;

	public S2C_Castle_Mission_Start CastleMissionStart
	{
		get{return _castle_mission_start;}
		set{_castle_mission_start=value;}
	}

	public UIToggle _checkAutoSkill;

	/// <summary>
	/// Lets Show run Localization on its first call only.
	/// </summary>
	private bool _isFirstShow = true;
	/// <summary>
	/// Set by SetMissionGradeLabel and read by OnClickMissionStart for its gem check.
	/// </summary>
	private int _tryCount;

	void Awake()
	{
		Instance = this;

		gameObject.SetActive(false);

		// Registers Recv_S2C_Mission_Start as the handler for Castle_Mission_Start replies before
		// the panel hides itself.
		PacketManager.Instance.AddPacket(PacketType.Castle_Mission_Start, new EventHandler(Recv_S2C_Mission_Start));
	}

	void Start()
	{

	}

	/// <summary>
	/// Each label is optional, and a missing one is skipped instead of throwing.
	/// </summary>
	public void Localization()
	{
		if (static_label_title != null)
			static_label_title.text = InGameMessageTable.GetPropertyFromLanguage("static_label_Mission_Enemy_Title");

		if (static_label_guardian != null)
			static_label_guardian.text = InGameMessageTable.GetPropertyFromLanguage("CastleBattleEnemyInfoUI_Guardian");

		if (static_label_auto_skill_check != null)
			static_label_auto_skill_check.text = InGameMessageTable.GetPropertyFromLanguage("CastleMissionEnemyInfoUI_autoSkillUse");

		if (static_label_auto_skill_explain != null)
			static_label_auto_skill_explain.text = InGameMessageTable.GetPropertyFromLanguage("Static_Label_AutoSkillExplain");

		if (static_label_member_change != null)
			static_label_member_change.text = InGameMessageTable.GetPropertyFromLanguage("static_label_Mission_member_change");
	}

	public void Show()
	{
		if(_isFirstShow){
			Localization();
			_isFirstShow = false;
		}
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		// Turns back on the mission map's building anchor that OnClickMemberChange hid; either the
		// map UI or its anchor may be absent.
		if(CastleMissionUI.Instance != null && CastleMissionUI.Instance.target_building_position != null){
			CastleMissionUI.Instance.target_building_position.gameObject.SetActive(true);
		}
	}

	public void SetEneymyData(PlunderMissionTargetTableData data)
	{
		// Stored on the mission map first, because the point lookup below reads the target back
		// from CastleMissionUI.
		CastleMissionUI.Instance.MissionTargetData = data;

		// Only ObjID6 decides which building model is placed.
		LoadTargetObj(data);

		//가디언 초기화
		guardian_list[0].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_1), true,data.GuardianLevel_1);
		guardian_list[1].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_2), true,data.GuardianLevel_2);
		guardian_list[2].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_3), true,data.GuardianLevel_3);
		guardian_list[3].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_4), true,data.GuardianLevel_4);
		guardian_list[4].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_5), true,data.GuardianLevel_5);
		guardian_list[5].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_6), true,data.GuardianLevel_6);

		//성위치 초기화
		sprite_gate_icon[0].spriteName = Table<TownObjectTableData>.GetProperty(data.GateID_1).IconID;
		sprite_gate_icon[1].spriteName = Table<TownObjectTableData>.GetProperty(data.GateID_2).IconID;
		sprite_gate_icon[2].spriteName = Table<TownObjectTableData>.GetProperty(data.GateID_3).IconID;

		label_gate_lavel[0].text = string.Format("Lv.{0}", Table<TownObjectTableData>.GetProperty(data.GateID_1).Grade);
		label_gate_lavel[1].text = string.Format("Lv.{0}", Table<TownObjectTableData>.GetProperty(data.GateID_2).Grade);
		label_gate_lavel[2].text = string.Format("Lv.{0}", Table<TownObjectTableData>.GetProperty(data.GateID_3).Grade);

		// The group and difficulty come from the row just stored, so this is the point row for
		// data, and objPoints[i] is the coin reward shown under building i.
		PlunderMissionPointTableData plunderMissionPointTableData = PlunderMissionPointTable.getTargetPointTableData(CastleMissionUI.Instance.MissionTargetData.GroupID, CastleMissionUI.Instance.MissionTargetData.DifficultyLevel);
		{
			TownObjectTableData townObjectTableData;
			// Exactly six buildings are filled, so ObjIDs, objPoints and townObjectData must each
			// hold at least six entries.
			for (int i = 0; i < 6; i++)
			{
				townObjectTableData = Table<TownObjectTableData>.GetProperty(data.ObjIDs[i]);

				townObjectData[i].label_obj_level.text = string.Format("Lv{0}", townObjectTableData.Grade);
				townObjectData[i].sp_obj_icon.spriteName = townObjectTableData.IconID;
				townObjectData[i].sp_resource_icon.spriteName = "icon_mission_coin";
				townObjectData[i].label_resource_count.text = plunderMissionPointTableData.objPoints[i].ToString();
			}
		}

		//위임할수 있는 갯수 보다 파견된 몬스터가 적을수 있으니 초기화 해준다.
		for (int i = 0; i < townObjectData.Length; i++)
		{
			for (int j = 0; j < townObjectData[i].heros.Length; j++)
			{
				townObjectData[i].heros[j].gameObject.SetActive(false);
			}
		}

		// Slot i shows a card only when Obj1HeroIDs[i] is positive. For IDs {12, 0, 7}, cards 0
		// and 2 appear and card 1 stays hidden from the reset above. Each ObjN array must be no
		// longer than the heros array of its building.
		for (int i = 0; i < data.Obj1HeroIDs.Length; i++)
		{
			if(data.Obj1HeroIDs[i]>0)
			{
				townObjectData[0].heros[i].gameObject.SetActive(true);
				townObjectData[0].heros[i].UpdateCardMonsterFromTid(data.Obj1HeroIDs[i], data.AttributeID);
			}
		}

		for (int i = 0; i < data.Obj2HeroIDs.Length; i++)
		{
			if(data.Obj2HeroIDs[i]>0)
			{
				townObjectData[1].heros[i].gameObject.SetActive(true);
				townObjectData[1].heros[i].UpdateCardMonsterFromTid(data.Obj2HeroIDs[i], data.AttributeID);
			}
		}

		for (int i = 0; i < data.Obj3HeroIDs.Length; i++)
		{
			if(data.Obj3HeroIDs[i]>0)
			{
				townObjectData[2].heros[i].gameObject.SetActive(true);
				townObjectData[2].heros[i].UpdateCardMonsterFromTid(data.Obj3HeroIDs[i], data.AttributeID);
			}
		}

		for (int i = 0; i < data.Obj4HeroIDs.Length; i++){
			if(data.Obj4HeroIDs[i]>0)
			{
				townObjectData[3].heros[i].gameObject.SetActive(true);
				townObjectData[3].heros[i].UpdateCardMonsterFromTid(data.Obj4HeroIDs[i], data.AttributeID);
			}
		}

		for (int i = 0; i < data.Obj5HeroIDs.Length; i++){
			if(data.Obj5HeroIDs[i]>0)
			{
				townObjectData[4].heros[i].gameObject.SetActive(true);
				townObjectData[4].heros[i].UpdateCardMonsterFromTid(data.Obj5HeroIDs[i], data.AttributeID);
			}
		}

		for (int i = 0; i < data.Obj6HeroIDs.Length; i++){
			if(data.Obj6HeroIDs[i]>0)
			{
				townObjectData[5].heros[i].gameObject.SetActive(true);
				townObjectData[5].heros[i].UpdateCardMonsterFromTid(data.Obj6HeroIDs[i], data.AttributeID);
			}
		}
	}

	/// <summary>
	/// Loads the model of the target's sixth building from the town object art folder by its
	/// DataCode and parents it under target_building_position. A missing table row or a missing
	/// asset leaves the anchor unchanged.
	/// </summary>
	public void LoadTargetObj(PlunderMissionTargetTableData data){
		GameObject objResource;
		GameObject objValue;

		string str = "Resources/Arts/Town/Objects/";

		string stringFileName = string.Empty;

		TownObjectTableData _data = Table<TownObjectTableData>.GetProperty(data.ObjID6);
		if(_data!=null){
		stringFileName = str + _data.DataCode;
			objResource = ResourceManager.Instance.RetrieveObject<GameObject>(stringFileName);
			if(objResource != null)
			{

				// While the anchor already holds a child, nothing is added, so a model placed
				// earlier stays even when a different target is shown.
				if(target_building_position.transform.childCount > 0){
					return;
				}
				objValue = NGUITools.AddChild(target_building_position.gameObject,objResource);
				// The layer is set on the root and then on every child, so the whole model draws
				// on the NGUI layer.
				objValue.gameObject.layer = LayerMask.NameToLayer("NGUI");
				NGUITools.SetChildLayer(objValue.gameObject.transform,LayerMask.NameToLayer("NGUI"));
				// World x and y follow the anchor while z is fixed at -1.0. Scale is then set
				// locally, and the rotation turns the model about its own axes.
				objValue.transform.position = new Vector3(target_building_position.position.x,target_building_position.position.y,-1.0f);
				objValue.transform.localScale = new Vector3(20.0f,20.0f,20.0f);
				objValue.transform.Rotate(new Vector3(17.06f,-152.7f,8.60f));
			}
		}
	}

	public void SetMissionGradeLabel(string targetName,string targetGrade,string getPoint, int tryCount)
	{
		label_mission_name.text = targetName;
		label_mission_grade.text = targetGrade;
		label_mission_point.text = getPoint;

		// Kept for OnClickMissionStart, which asks for gems once more than one try has been made.
		_tryCount = tryCount;
	
		// The icon follows the grade row of the player's own town battle data and falls back to
		// the fixed trophy sprite when that row is missing.
		PvPGradeTableData data = Table<PvPGradeTableData>.GetProperty(TownInfo.Instance.TownBattleInfoData.grade_table_id);
		if(data != null){
			sprite_mission_icon.spriteName = data.PlunderIcon;
		}
		else{
			sprite_mission_icon.spriteName ="trophy_01";
		}

		if(label_mission_start != null)
		{
			// The Note of this global row is the try limit. With Note 3, a tryCount of 0 to 2
			// shows start, and 3 or more shows restart with the gem cost from
			// PlunderMissionBuyTicketCost.
			if(tryCount < Table<GlobalTableData>.GetProperty("PlunderMissionChallengeCount").Note)
			{
				label_mission_start.text = InGameMessageTable.GetPropertyFromLanguage("static_label_Mission_start");
				label_mission_start.gameObject.SetActive(true);
				label_mission_restart.gameObject.SetActive(false);
			}
			else
			{
				label_mission_restart.text = InGameMessageTable.GetPropertyFromLanguage("CastleMissionEnemyInfoUI_ReChallenge");
				label_restart_need_gem.text = Table<GlobalTableData>.GetProperty("PlunderMissionBuyTicketCost").Note.ToString();
				label_mission_start.gameObject.SetActive(false);
				label_mission_restart.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Runs when the auto skill toggle changes. Its result lands in CastleLobbyUI.IsAutoSkill,
	/// which Send_C2S_Mission_Start sends to the server.
	/// </summary>
	public void OnClickAutoSkill() {
		if (_checkAutoSkill != null) {
			if (_checkAutoSkill.value) {
				//gold 부족하면 비활성화 시킨다.
				if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData.gold < (Table<GlobalTableData>.GetProperty("UseSkillAutoCostGold").Note) &&
				    UserInfo.Instance.IsAutoSkillFree() == false) {
					// The box names BuyGold on this object as its button action. The toggle is
					// then unticked and the method returns before IsAutoSkill is set to true.
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvPriceAutoSkill"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvBuyGold"));
					_checkAutoSkill.value = false;
					return;
				}
				CastleLobbyUI.Instance.IsAutoSkill = true;
			} else {
				CastleLobbyUI.Instance.IsAutoSkill = false;
			}
		}
	}

	public void BuyGold() {
		if (ShopUI.Instance != null) {
			ShopUI.Instance.OnClickTopGoldButton();
		}
	}

	/// <summary>
	/// Swaps to the team screen by hiding this panel, the top bar and the building anchor;
	/// CastleMissionTeamUI.OnClickExit brings the panel and the top bar back.
	/// </summary>
	public void OnClickMemberChange()
	{
		Hide();
		TopInfoUI.Instance.Hide();

		CastleMissionTeamUI.Instance.Show();

		// Must come after Hide, which turns the anchor back on.
		if(CastleMissionUI.Instance != null){
			CastleMissionUI.Instance.target_building_position.gameObject.SetActive(false);
		}
	}

	public void OnClickMissionStart()
	{
		// After more than one try, fewer than 10 gems blocks the start with the same message the
		// server's result 1 shows.
		if(_tryCount > 1 && UserInfo.Instance.UserInfoData.gem <10)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Mission_Start_Result_2"));
			return;
		}

		// The mission starts as soon as any main party slot (plunder_party[0]) holds a positive
		// hero ID. An all-empty party falls through to the team setup prompt.
		for (int i=0; i<HeroInven.Instance.HeroInvenData.plunder_party[0].Length; i++)
		{
			if (HeroInven.Instance.HeroInvenData.plunder_party[0][i] > 0)
			{
				TownBattleManager.Instance.isPlunderMissionMode = true;
		
				// The current mission point is saved on the result screen before the request goes
				// out.
				TownBattleResultUI.Instance.BeforePoint = CastleLobbyUI.Instance.MyCastleMissionInfo.myMissionPoint;
		
				Send_C2S_Mission_Start();
				return;
			}
		}

		MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Mag_CastleBattleReady_Team_Err"), gameObject, "GoTeamSet", InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));
		
		
	}
	public void GoTeamSet() {
		OnClickMemberChange();
	}

	/// <summary>
	/// Sends the selected mission index and the auto skill choice; the answer arrives in
	/// Recv_S2C_Mission_Start.
	/// </summary>
	public void Send_C2S_Mission_Start()
	{
		CPacket sending_packet = new CPacket();
		C2S_Castle_Mission_Start packet = new C2S_Castle_Mission_Start();
		packet.missionId = CastleMissionUI.Instance.S2C_MissionData.idx;
		packet.is_auto_skill = CastleLobbyUI.Instance.IsAutoSkill;
		sending_packet.AddBsonPacket<C2S_Castle_Mission_Start>(packet, PacketType.Castle_Mission_Start);
		ClientSocket.Instance.SendPacketWaitRequest(sending_packet);
	}

	/// <summary>
	/// Result 0 loads the battle scene, and 1 and 2 show their own messages. A result of 999 or
	/// above uses a localized format with the code, and any other value, negatives included, shows
	/// the raw server error text. A null packet or a null body does nothing.
	/// </summary>
	public void Recv_S2C_Mission_Start(CPacket packet)
	{

		if(packet !=null){
			_castle_mission_start = packet.GetBsonPacket<S2C_Castle_Mission_Start>();

			if (_castle_mission_start != null)
			{
				if (_castle_mission_start.result == 0)
				{
					LoadingUI.Instance.LoadSecene("castle_scene01", LoadingUI.LoadingUIState.kTownBattle);
				}
				else if (_castle_mission_start.result == 1)
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Mission_Start_Result_2"));
				}
				else if (_castle_mission_start.result == 2)
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Mission_Start_Result_1"));
				}
				else if (_castle_mission_start.result >= 999)
				{
					MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), _castle_mission_start.result));
				}
				else
				{
					MessageBoxUI.Instance.PushMessageBox( string.Format("ServerError! \n errorCode {0}",_castle_mission_start.result));
				}
			}
		}

	}
}
