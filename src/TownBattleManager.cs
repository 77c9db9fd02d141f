/*
 * The Send_ methods set the mode flags before they request, and the shared reply handlers
 * registered in Awake read those flags to pick which result enum applies. Once the map loads,
 * BuildTown places the buildings, the gate-bound castle, the defenders and the guardians, and
 * records each building type's loot total. During play, GetPoint turns a building's HP loss into
 * its type's loot. TownBattleEnd then packs those points, the star count and the destroyed count
 * into the end request, and the reply is stored in _townBattleEnd or _castleMissionEnd for the
 * result screens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a battle on a town: a raid on another player's town (found, revenge or daily), a castle
/// mission on a table town, or a guild battle on a guild member's town. The start reply puts the
/// manager in kWaitLoading; when the battle map's position markers wake up, the enemy town is
/// built there and the battle waits for its start (kWaitStart), runs against the clock
/// (kPlaying) and ends when every building is down, every hero is dead, the time is up or the
/// player gives up (kEnd).
/// </summary>
public class TownBattleManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; TownBattleBonusItemUI and other callers reach the manager through it.
	/// </summary>
	public static TownBattleManager Instance;

	/// <summary>
	/// Goes from kIdle to kWaitLoading on a start reply, to kWaitStart on map load, to kPlaying in
	/// StartPlay and to kEnd in TownBattleEnd; CountDown and TownBattleEnd also treat kPause.
	/// </summary>
	TownBattleState _state = TownBattleState.kIdle;
	public TownBattleState State { get { return _state; } }

	/// <summary>
	/// Every later step branches on these mode flags, so isDailyBattle and _isRevenge must already
	/// be right when their start reply arrives.
	/// </summary>
	public bool isPlunderMissionMode = false;
	public bool isGuildBattle = false;
	public bool _isRevenge = false;
	public bool isDailyBattle = false;
	public bool _isAuto = false;
	public bool IsAuto { get { return _isAuto; } }

	public string guildBattleEnemyUID;
	public string guildBattleEnemyGID;

	/// <summary>The enemy of a raid, a revenge or a daily battle.</summary>
	public S2C_Town_Battle_Start _townBattleStart;
	/// <summary>
	/// Set by SetGuildBattleStart; BuildTown and TownBattleEnd read it instead of _townBattleStart
	/// while isGuildBattle is true.
	/// </summary>
	public S2C_Guild_Battle_Town_Start _guildBattleStart;
	/// <summary>
	/// Both end replies are cleared on each map load, so null means no reply has arrived for this
	/// battle yet.
	/// </summary>
	public S2C_Town_Battle_End _townBattleEnd;
	public S2C_Castle_Mission_End _castleMissionEnd;

	/// <summary>Points of each building of the castle mission's target town.</summary>
	public PlunderMissionPointTableData MissionPointData;

	/// <summary>
	/// Every building of the current town, castle and gates included; its dead count drives the
	/// stars, the win and the destroyed count.
	/// </summary>
	List<TownObjectCharacter> _townObjects = new List<TownObjectCharacter>();
	/// <summary>
	/// Loot gained and loot available, one slot per TownObjectTypeEnum value; in a castle mission
	/// _totalPoints is shifted by one slot, as set up in BuildTown.
	/// </summary>
	int[] _getPoints = new int[(int)TownObjectTypeEnum.kMax];
	int[] _totalPoints = new int[(int)TownObjectTypeEnum.kMax];
	/// <summary>
	/// Set once the castle has been handed to CharacterManager, so it is never added twice.
	/// </summary>
	bool _castleTargetEnable;
	/// <summary>
	/// Seconds left in the running CountDown.
	/// </summary>
	int _remainTime;

	void Awake()
	{
		Instance = this;

		// One handler serves the raid, revenge and daily start replies, and one serves the raid
		// and guild end replies; they tell the modes apart by the flags.
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_Start, Recv_S2C_Town_Battle_Start);
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_Revenge_Start, Recv_S2C_Town_Battle_Start);
		PacketManager.Instance.AddPacket(PacketType.Town_Daily_Battle_Start, Recv_S2C_Town_Battle_Start);
		PacketManager.Instance.AddPacket(PacketType.Town_Daily_Battle_PlayStart, Recv_S2C_Town_Battle_PlayStart);
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_EnemmyChange, Recv_S2C_Town_Battle_EnemmyChange);
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_PlayStart, Recv_S2C_Town_Battle_PlayStart);
		PacketManager.Instance.AddPacket(PacketType.Guild_Battle_Town_PlayStart, Recv_S2C_Guild_Battle_Town_PlayStart);
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_End, Recv_S2C_Town_Battle_End);
		PacketManager.Instance.AddPacket(PacketType.Guild_Battle_Town_End, Recv_S2C_Town_Battle_End);
		PacketManager.Instance.AddPacket(PacketType.Castle_Mission_End, Recv_S2C_Castle_Mission_End);
	}

	void Update()
	{
		// Checked every frame, but only while playing and after PlayerManager reports the battle
		// started, so an all-dead party ends the battle early; TownBattleEnd's own guard stops a
		// repeat.
		if (_state == TownBattleState.kPlaying && PlayerManager.Instance != null &&
		    PlayerManager.Instance._bBattleStart && PlayerManager.Instance.PlayerHeroAllDead())
		{
			TownBattleEnd();
		}
	}

	#region Start

	/// <summary>
	/// Asks the server for an enemy town to raid; the reply loads the battle map.
	/// </summary>
	public void Send_C2S_Town_Battle_Start()
	{
		// Both flags are reset here because Recv_S2C_Town_Battle_Start picks its result enum from
		// them.
		_isRevenge = false;
		isDailyBattle = false;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(new C2S_Town_Battle_Start(), PacketType.Town_Battle_Start);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	/// <summary>
	/// Raids back the player who attacked this town.
	/// </summary>
	public void Send_C2S_Town_Battle_Revenge_Start(string enemyUid)
	{
		_isRevenge = true;
		isDailyBattle = false;
		CPacket packet = new CPacket();
		C2S_Town_Battle_Revenge_Start data = new C2S_Town_Battle_Revenge_Start();
		data.target_user_uid = enemyUid;
		packet.AddBsonPacket(data, PacketType.Town_Battle_Revenge_Start);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	/// <summary>
	/// Attacks one of today's daily targets.
	/// </summary>
	public void Send_C2S_Town_Daily_Battle_Start(string enemyUid)
	{
		_isRevenge = false;
		isDailyBattle = true;
		CPacket packet = new CPacket();
		C2S_Town_Daily_Battle_Start data = new C2S_Town_Daily_Battle_Start();
		data.target_user_uid = enemyUid;
		packet.AddBsonPacket(data, PacketType.Town_Daily_Battle_Start);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Town_Battle_Start(CPacket packet)
	{
		// The same reply class is read for all three start packets; only the enum the result is
		// cast to depends on the mode.
		S2C_Town_Battle_Start data = packet.GetBsonPacket<S2C_Town_Battle_Start>();

		// Daily is tested before revenge; each sender sets at most one of the two flags.
		if (isDailyBattle)
		{
			// Every failure case returns before _townBattleStart or _state is touched, so a
			// refused start leaves the previous battle data in place.
			switch ((TownDailyBattleStartResult)data.result)
			{
			case TownDailyBattleStartResult.kSuccess:
				break;
			case TownDailyBattleStartResult.kNotEnoughPP:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_TownBattle_NotEnoughPP"));
				return;
			case TownDailyBattleStartResult.kAreayTownBattlePlaying:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownDailyBattleStartResult.kAreayTownBattlePlaying"));
				return;
			default:
				// Codes not listed show the StoveError text formatted with the raw result number.
				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), data.result));
				return;
			}
		}
		else if (_isRevenge)
		{
			switch ((TownBattleRevengeStartResult)data.result)
			{
			case TownBattleRevengeStartResult.kSuccess:
				break;
			case TownBattleRevengeStartResult.kRevenged:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleRevengeStartResult.kRevenged"));
				return;
			case TownBattleRevengeStartResult.kTargetUserConnecting:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleRevengeStartResult.kTargetUserConnecting"));
				return;
			case TownBattleRevengeStartResult.kActiveProtection:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleRevengeStartResult.kActiveProtection"));
				return;
			default:
				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), data.result));
				return;
			}
		}
		else
		{
			switch ((TownBattleStartResult)data.result)
			{
			case TownBattleStartResult.kSuccess:
				break;
			case TownBattleStartResult.kNotEnoughPP:
				// Only the plain raid's shortage gives the box ShopUI's object with "BuyKey" and a
				// buy label.
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_TownBattle_NotEnoughPP"), ShopUI.Instance.gameObject, "BuyKey", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
				return;
			case TownBattleStartResult.kNotFoundEnemy:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleManager_valNotFoundPerson"));
				return;
			default:
				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), data.result));
				return;
			}
		}

		// Reached only on kSuccess; the guild and mission flags are cleared so that BuildTown and
		// TownBattleEnd use this reply.
		_townBattleStart = data;
		isGuildBattle = false;
		isPlunderMissionMode = false;
		_state = TownBattleState.kWaitLoading;

		TownTableData town = Table<TownTableData>.GetProperty(data.town_table_id);
		// Falls back to castle_scene01 when town_table_id has no table row; the kTownBattle
		// loading state is what lets OnTownSceneLoaded act on the loaded map.
		LoadingUI.Instance.LoadSecene(town != null ? town.BGSceneName : "castle_scene01", LoadingUI.LoadingUIState.kTownBattle);
	}

	/// <summary>
	/// The guild battle's start reply; the enemy castle is loaded like a raid.
	/// </summary>
	public void SetGuildBattleStart(S2C_Guild_Battle_Town_Start data)
	{
		// Only records the reply and the mode, leaving isDailyBattle as it was; OnTownSceneLoaded
		// acts only after a load done with LoadingUIState.kTownBattle, so a map must still be
		// loaded that way.
		_guildBattleStart = data;
		isGuildBattle = true;
		isPlunderMissionMode = false;
		_isRevenge = false;
		_state = TownBattleState.kWaitLoading;
	}

	/// <summary>
	/// Another town for gold, while the enemy is still only shown.
	/// </summary>
	public void Send_C2S_Town_Battle_EnemmyChange()
	{
		// Refused outside kWaitStart, because the reply tears the town down and builds a new one.
		if (_state != TownBattleState.kWaitStart)
			return;

		// The gold check against the TownBattleEnemyChangeCost global entry runs locally before
		// any request; the reply can still report kNotEnoughGold.
		if (UserInfo.Instance.UserInfoData.gold < Table<GlobalTableData>.GetProperty("TownBattleEnemyChangeCost").Note)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleEnemmyChangeResult.kNotEnoughGold"), ShopUI.Instance.gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvBuyGold"));
			return;
		}

		CPacket packet = new CPacket();
		packet.AddBsonPacket(new C2S_Town_Battle_EnemmyChange(), PacketType.Town_Battle_EnemmyChange);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Town_Battle_EnemmyChange(CPacket packet)
	{
		// Same class as a start reply, so a success carries the new town's objects and guardians.
		S2C_Town_Battle_Start data = packet.GetBsonPacket<S2C_Town_Battle_Start>();
		// Results other than the two listed show nothing.
		switch ((TownBattleEnemmyChangeResult)data.result)
		{
		case TownBattleEnemmyChangeResult.kSuccess:
			_townBattleStart = data;
			// ClearTown must run before BuildTown: it destroys the old buildings and resets
			// _castleTargetEnable; if the flag stayed set, UpdateTownObjectTargetEnable would
			// return at once and the new castle would never become a target.
			ClearTown();
			BuildTown();
			CastleBattleEnemyInfoUI.Instance.Show();
			UserInfo.Instance.SendUserInfo();
			break;
		case TownBattleEnemmyChangeResult.kNotEnoughGold:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleEnemmyChangeResult.kNotEnoughGold"));
			break;
		}
	}

	/// <summary>
	/// Called by the battle map's position markers when the map has been loaded; the mode is the one
	/// the start reply set (isPlunderMissionMode is set by the castle mission screen).
	/// </summary>
	public void OnTownSceneLoaded()
	{
		// Nothing is set up while a scenario tutorial is playing.
		if (ScenarioTutorialManager.Instance != null && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
			return;

		// Only a map loaded for a town battle starts one (the castle lobby has markers too).
		if (LoadingUI.Instance.State != LoadingUI.LoadingUIState.kTownBattle)
			return;

		// Stops any countdown left running from an earlier battle before the state and points are
		// reset.
		StopAllCoroutines();
		_state = TownBattleState.kWaitStart;
		// Clearing the end replies and point slots makes every battle start from zero; BuildTown
		// then refills the totals.
		_townBattleEnd = null;
		_castleMissionEnd = null;
		_castleTargetEnable = false;
		for (int i = 0; i < _getPoints.Length; i++)
		{
			_getPoints[i] = 0;
			_totalPoints[i] = 0;
		}

		CharacterManager.Instance.ClearCharacter();
		BattleManager.Instance.StartBattle(BattleTypeEnum.kTownBattle);

		// MissionPointData must be set before BuildTown, which reads its objPoints for the mission
		// totals.
		if (isPlunderMissionMode)
		{
			PlunderMissionTargetTableData target = CastleMissionUI.Instance.MissionTargetData;
			MissionPointData = PlunderMissionPointTable.getTargetPointTableData(target.GroupID, target.DifficultyLevel);
		}

		TownBattleUI.Instance.Show();
		BuildTown();
		PlayerManager.Instance.CreateTownBattlePlayerParty();

		// A castle mission starts at once with no play-start request. A guild battle or raid first
		// shows its enemy screen, and the play-start reply later hides that screen and calls
		// StartPlay.
		if (isPlunderMissionMode)
		{
			StartPlay();
		}
		else if (isGuildBattle)
		{
			GuildBattleEnemyInfoUI.Instance.Show();
		}
		else
		{
			CastleBattleEnemyInfoUI.Instance.Show();
		}
	}

	/// <summary>
	/// Starts the shown raid with the potions and auto skill chosen for it.
	/// </summary>
	public void Send_C2S_Town_Battle_PlayStart(int[] portionUids, bool isAutoSkill)
	{
		CPacket packet = new CPacket();
		C2S_Town_Battle_PlayStart data = new C2S_Town_Battle_PlayStart();
		data.portion_uids = portionUids;
		data.is_auto_skill = isAutoSkill;
		// The daily mode uses its own packet type; both replies come back to
		// Recv_S2C_Town_Battle_PlayStart.
		packet.AddBsonPacket(data, isDailyBattle ? PacketType.Town_Daily_Battle_PlayStart : PacketType.Town_Battle_PlayStart);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Town_Battle_PlayStart(CPacket packet)
	{
		S2C_Town_Battle_PlayStart data = packet.GetBsonPacket<S2C_Town_Battle_PlayStart>();
		// Only a daily kNotEnoughPP is read with the daily enum. Every other code, daily or not,
		// is then read as a TownBattlePlayStartResult, and codes not listed there show nothing.
		if (isDailyBattle && data.result == (int)TownDailyBattlePlayStartResult.kNotEnoughPP)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_TownBattle_NotEnoughPP"));
			return;
		}
		switch ((TownBattlePlayStartResult)data.result)
		{
		case TownBattlePlayStartResult.kSuccess:
			CastleBattleEnemyInfoUI.Instance.Hide();
			StartPlay();
			break;
		case TownBattlePlayStartResult.kNotEnoughPP:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_TownBattle_NotEnoughPP"));
			break;
		case TownBattlePlayStartResult.kNotEnoughBuff:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattlePlayStartResult.kNotEnoughBuff"));
			break;
		case TownBattlePlayStartResult.kNotEnoughGold:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvPriceAutoSkill"));
			break;
		}
	}

	void Recv_S2C_Guild_Battle_Town_PlayStart(CPacket packet)
	{
		// ConnectUI is hidden before the result is read, on success and on failure alike.
		ConnectUI.Instance.Hide();
		S2C_Guild_Battle_Town_PlayStart data = packet.GetBsonPacket<S2C_Guild_Battle_Town_PlayStart>();
		// 0 is success here; any other code goes to the StoveError box, and play does not start.
		if (data.result == 0)
		{
			GuildBattleEnemyInfoUI.Instance.Hide();
			GuildUI.Instance.Hide();
			StartPlay();
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), data.result));
		}
	}

	void StartPlay()
	{
		// kPlaying is set first, because CountDown, Update and TownBattleEnd all act only in this
		// state or kPause.
		_state = TownBattleState.kPlaying;
		TownBattleUI.Instance.ShowTownBattleUI();
		TownBattleUI.Instance.PlayCloudAni("open");
		TownBattleUI.Instance.UpdateDestroyCountLabel();
		PlayerManager.Instance.ResetAutoSkill();

		// Started by name so the string StopCoroutine calls here and in TownBattleEnd can stop it;
		// stopping first keeps a restart from running two countdowns.
		StopCoroutine("CountDown");
		StartCoroutine("CountDown");
	}

	IEnumerator CountDown()
	{
		// The limit is read from the global table on every start.
		_remainTime = Table<GlobalTableData>.GetProperty("TownBattleLimitTime").Note;
		// Trace with a limit of 3: it shows 3, 2 and 1 one second apart, then shows 0 and ends the
		// battle three seconds after the start.
		while (_remainTime > 0)
		{
			TownBattleUI.Instance.UpdatePlayTime(_remainTime);
			yield return new WaitForSeconds(1f);

			// While paused, the count holds frame by frame; if the battle ended meanwhile, the
			// coroutine leaves without calling TownBattleEnd again.
			while (_state == TownBattleState.kPause)
				yield return null;
			if (_state != TownBattleState.kPlaying)
				yield break;

			_remainTime--;
		}

		TownBattleUI.Instance.UpdatePlayTime(0);
		TownBattleEnd();
	}

	#endregion

	#region Town

	void BuildTown()
	{
		if (isPlunderMissionMode)
		{
			PlunderMissionTargetTableData target = CastleMissionUI.Instance.MissionTargetData;
			int[] gates = { target.GateID_1, target.GateID_2, target.GateID_3 };
			List<TownObjectInfo> infos = new List<TownObjectInfo>();
			for (int i = 0; i < target.ObjIDs.Length; i++)
			{
				TownObjectInfo info = new TownObjectInfo();
				// Buildings take uids 1 to n in ObjIDs order and the gates n+1 to n+3; for
				// example, four ObjIDs give buildings 1 to 4 and gates 5, 6 and 7. GetPoint finds
				// buildings by these uids.
				info.uid = i + 1;
				info.table_id = target.ObjIDs[i];
				// Only buildings get a place index, taken from their ObjIDs position.
				info.town_place_index = i;
				infos.Add(info);
			}
			for (int i = 0; i < gates.Length; i++)
			{
				TownObjectInfo info = new TownObjectInfo();
				info.uid = target.ObjIDs.Length + i + 1;
				info.table_id = gates[i];
				infos.Add(info);
			}

			// The six defender lists pair with infos by index, buildings first and then gates. An
			// entry whose object failed to load gets no defenders, and IDs of 0 or less are
			// skipped.
			int[][] defenders = { target.Obj1HeroIDs, target.Obj2HeroIDs, target.Obj3HeroIDs, target.Obj4HeroIDs, target.Obj5HeroIDs, target.Obj6HeroIDs };
			for (int i = 0; i < infos.Count; i++)
			{
				TownObjectCharacter chr = CreateTownObject(infos[i], target.AttributeID);
				if (chr != null && i < defenders.Length)
				{
					for (int j = 0; j < defenders[i].Length; j++)
					{
						if (defenders[i][j] > 0)
							CreateMonster(defenders[i][j], chr.transform.position);
					}
				}
			}

			int[] guardianIDs = { target.GuardianID_1, target.GuardianID_2, target.GuardianID_3, target.GuardianID_4, target.GuardianID_5, target.GuardianID_6 };
			int[] guardianLevels = { target.GuardianLevel_1, target.GuardianLevel_2, target.GuardianLevel_3, target.GuardianLevel_4, target.GuardianLevel_5, target.GuardianLevel_6 };
			// All six guardian slots are tried; CreateGuardian skips an ID with no table row.
			for (int i = 0; i < guardianIDs.Length; i++)
			{
				CreateGuardian(Table<GuardianTableData>.GetProperty(guardianIDs[i]), guardianLevels[i]);
			}

			// Slot 0 stays 0 and slot i takes objPoints[i-1]; for example, objPoints {100, 200}
			// give _totalPoints {0, 100, 200, 0, ...}. UpdatePointLabel drops slot 0 again when it
			// passes the totals on.
			for (int i = 0; i < _totalPoints.Length && i < MissionPointData.objPoints.Length + 1; i++)
			{
				_totalPoints[i] = i > 0 ? MissionPointData.objPoints[i - 1] : 0;
			}
		}
		else
		{
			// Guild battles take the town from the guild start reply; other battles take it from
			// the raid start reply.
			TownObjectInfo[] townObjects = isGuildBattle ? _guildBattleStart.town_objects : _townBattleStart.town_objects;
			GuardianInfo[] guardians = isGuildBattle ? _guildBattleStart.guardians : _townBattleStart.guardians;

			for (int i = 0; i < townObjects.Length; i++)
			{
				CreateTownObject(townObjects[i], 0);

				// Each type keeps one total, so with two buildings of a type the later save_point
				// is the one kept.
				TownObjectTypeEnum type = townObjects[i].tableData.TownObjectType;
				if (type < TownObjectTypeEnum.kMax)
					_totalPoints[(int)type] = townObjects[i].save_point;
			}

			// A reply without guardians leaves them out.
			if (guardians != null)
			{
				for (int i = 0; i < guardians.Length; i++)
				{
					CreateGuardian(guardians[i]._tableData, guardians[i].level);
				}
			}
		}

		// Refreshes every type's label from kTree up to kMax, so every label shows its total
		// before play.
		for (TownObjectTypeEnum type = TownObjectTypeEnum.kTree; type < TownObjectTypeEnum.kMax; type++)
		{
			UpdatePointLabel(type);
		}

		// With no gates among the buildings, this makes the castle a target at once.
		UpdateTownObjectTargetEnable();
	}

	void ClearTown()
	{
		for (int i = 0; i < _townObjects.Count; i++)
		{
			// Unity's null check skips entries whose objects are already destroyed.
			if (_townObjects[i] != null)
				Destroy(_townObjects[i].gameObject);
		}
		_townObjects.Clear();
		// Reset so that UpdateTownObjectTargetEnable can hand the next town's castle to
		// CharacterManager.
		_castleTargetEnable = false;
	}

	TownObjectCharacter CreateTownObject(TownObjectInfo info, int attributeID)
	{
		TownObjectTableData data = info.tableData;
		// A missing row or prefab yields null and no building; BuildTown then gives that entry no
		// defenders.
		if (data == null)
			return null;

		// Prefabs load from Resources/Arts/Town/Objects/ followed by the row's DataCode.
		GameObject res = ResourceManager.Instance.RetrieveObject<GameObject>(string.Format("{0}{1}", "Resources/Arts/Town/Objects/", data.DataCode));
		if (res == null)
			return null;

		// The marker comes from TownPositionInfo.GetPositionIndex for this info; the building
		// takes its position and rotation.
		Transform marker = TownPositionInfo.Instance.TownObjectPositionObj[TownPositionInfo.GetPositionIndex(info)].transform;
		GameObject obj = (GameObject)Instantiate(res, marker.position, marker.rotation);
		TownObjectCharacter chr = obj.AddComponent<TownObjectCharacter>();
		chr.LoadTownObject(info, attributeID);
		_townObjects.Add(chr);

		// The castle can be hit only once the gates are down; UpdateTownObjectTargetEnable adds it.
		if (data.TownObjectType != TownObjectTypeEnum.kCastle)
			CharacterManager.Instance.AddCharacter(chr);

		return chr;
	}

	void CreateGuardian(GuardianTableData data, int level)
	{
		if (data == null)
			return;

		GameObject res = ResourceManager.Instance.RetrieveObject<GameObject>(ResourceManager.CharacterPath() + data.DataCode);
		if (res == null)
			return;

		// Every guardian is placed on this same marker of TownPositionInfo's list.
		Transform marker = TownPositionInfo.Instance.TownObjectPositionObj[5].transform;
		GameObject obj = (GameObject)Instantiate(res, marker.position, marker.rotation);
		GuardianCharacter chr = obj.AddComponent<GuardianCharacter>();
		chr.LoadGuardian(data, level);
		CharacterManager.Instance.AddCharacter(chr);
	}

	void CreateMonster(int monsterID, Vector3 position)
	{
		MonsterTableData data = MonsterTable.GetProperty(monsterID);
		if (data == null)
			return;

		GameObject res = ResourceManager.Instance.RetrieveObject<GameObject>(ResourceManager.CharacterPath() + data.DataCode);
		if (res == null)
			return;

		// Defenders spawn at their building's position with no rotation.
		GameObject obj = (GameObject)Instantiate(res, position, Quaternion.identity);
		MonsterCharacter chr = obj.AddComponent<MonsterCharacter>();
		chr.LoadMonster(monsterID);
		CharacterManager.Instance.AddCharacter(chr);
	}

	/// <summary>
	/// The castle becomes a target once every gate is destroyed.
	/// </summary>
	public void UpdateTownObjectTargetEnable()
	{
		// After the castle has been added once, later calls do nothing until ClearTown.
		if (_castleTargetEnable)
			return;

		TownObjectCharacter castle = null;
		// Any gate from kGate1 to kGate4 still alive ends the check; this relies on those values
		// forming one range of the enum.
		for (int i = 0; i < _townObjects.Count; i++)
		{
			TownObjectTypeEnum type = _townObjects[i].Info.tableData.TownObjectType;
			if (type == TownObjectTypeEnum.kCastle)
				castle = _townObjects[i];
			else if (type >= TownObjectTypeEnum.kGate1 && type <= TownObjectTypeEnum.kGate4 && !_townObjects[i].IsDead)
				return;
		}

		// A town without a castle never enables one.
		if (castle == null)
			return;

		_castleTargetEnable = true;
		CharacterManager.Instance.AddCharacter(castle);
		// Before play, such as while BuildTown runs in kWaitStart, the castle is added without the
		// on-screen message.
		if (_state == TownBattleState.kPlaying)
			TownBattleUI.Instance.ShowTargetEnableMessage(InGameMessageTable.GetPropertyFromLanguage("TownBattleCastleTargetEnable"));
	}

	/// <summary>
	/// A building's loot follows the share of its HP lost: half its HP gone gives half its stored
	/// amount (or, in a castle mission, half its mission points). Gates hold nothing.
	/// </summary>
	public void GetPoint(int uid)
	{
		// Buildings are matched by uid; an unknown uid changes nothing.
		TownObjectCharacter chr = _townObjects.Find(val => val.Info.uid == uid);
		if (chr == null)
			return;

		TownObjectTypeEnum type = chr.Info.tableData.TownObjectType;
		// Types at or below kNone, or at or above kMax, have no point slot and are ignored.
		if (type <= TownObjectTypeEnum.kNone || type >= TownObjectTypeEnum.kMax)
			return;

		// Trace: _hp 300 of _maxHp 1200 keeps 0.25, so 0.75 is lost, and a total of 400 yields
		// 300. Clamp01 keeps the kept share between 0 and 1.
		float lost = 1f - Mathf.Clamp01((float)(int)chr._hp / (int)chr._maxHp);
		// The slot is overwritten, not added to, so after repeated hits it holds the building's
		// current loss; the int cast truncates, so 0.75 × 401 = 300.75 gives 300.
		_getPoints[(int)type] = (int)(_totalPoints[(int)type] * lost);
		UpdatePointLabel(type);
	}

	void UpdatePointLabel(TownObjectTypeEnum type)
	{
		if (isPlunderMissionMode)
		{
			// Copies _totalPoints without slot 0, undoing BuildTown's shift; for example, {0, 100,
			// 200} is passed as {100, 200}.
			int[] totals = new int[_totalPoints.Length - 1];
			System.Array.Copy(_totalPoints, 1, totals, 0, totals.Length);
			TownBattleUI.Instance.UpdateMissionPointLabel(type, _getPoints[(int)type], totals);
		}
		else
		{
			TownBattleUI.Instance.UpdateMaterialLabel(type, _getPoints[(int)type], _totalPoints[(int)type]);
		}
	}

	public int DestroyObjectCount()
	{
		// Counts every dead building, gates and castle included.
		return _townObjects.FindAll(val => val.IsDead).Count;
	}

	public bool CheckTownBattleClear()
	{
		// An empty town is never counted as cleared.
		return _townObjects.Count > 0 && DestroyObjectCount() == _townObjects.Count;
	}

	/// <summary>
	/// A battle is won with at least the one-star count of destroyed buildings.
	/// </summary>
	public bool IsWin()
	{
		return DestroyObjectCount() >= Table<GlobalTableData>.GetProperty("PlunderGet1StarDestoryObjectCount").Note;
	}

	int GetStarCount()
	{
		int star = 0;
		// Keeps the highest i whose threshold is met and does not stop at the first miss, so it
		// assumes rising thresholds; for example, thresholds 2, 4, 6, 8 and 10 with seven
		// destroyed give 3 stars.
		for (int i = 1; i <= 5; i++)
		{
			if (DestroyObjectCount() >= Table<GlobalTableData>.GetProperty(string.Format("PlunderGet{0}StarDestoryObjectCount", i)).Note)
				star = i;
		}
		return star;
	}

	#endregion

	#region End

	/// <summary>
	/// Ends the battle once and sends its outcome; the reply shows the finish.
	/// </summary>
	public void TownBattleEnd()
	{
		// Update, CountDown and StopTownBattle can all call this, but only the first call from
		// kPlaying or kPause gets past here; kEnd turns the rest away.
		if (_state != TownBattleState.kPlaying && _state != TownBattleState.kPause)
			return;

		// kEnd is set before anything else so that the countdown and Update see it at once.
		_state = TownBattleState.kEnd;
		StopCoroutine("CountDown");
		CharacterManager.Instance.SetAllStop();
		TownBattleUI.Instance.HideTownBattleUI();

		CPacket packet = new CPacket();
		if (isPlunderMissionMode)
		{
			C2S_Castle_Mission_End data = new C2S_Castle_Mission_End();
			data.missionId = CastleMissionUI.Instance.S2C_MissionData.idx;
			data.is_win = IsWin();
			data.destroy_object_count = DestroyObjectCount();
			// A mission sends the sum of all gained points rather than the per-type values.
			data.mission_point = GetTotalPoint();
			packet.AddBsonPacket(data, PacketType.Castle_Mission_End);
		}
		else
		{
			C2S_Town_Battle_End data = new C2S_Town_Battle_End();
			// The auth key comes from whichever start reply BuildTown used.
			data.auth_key = isGuildBattle ? _guildBattleStart.auth_key : _townBattleStart.auth_key;
			data.is_win = IsWin();
			data.star_count = GetStarCount();
			data.destroy_object_count = DestroyObjectCount();
			// A copy is sent, so later changes to _getPoints do not reach the packet.
			data.get_points = (int[])_getPoints.Clone();
			packet.AddBsonPacket(data, isGuildBattle ? PacketType.Guild_Battle_Town_End : PacketType.Town_Battle_End);
		}
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	int GetTotalPoint()
	{
		int total = 0;
		for (int i = 0; i < _getPoints.Length; i++)
			total += _getPoints[i];
		return total;
	}

	void Recv_S2C_Town_Battle_End(CPacket packet)
	{
		// Stored before the result check, and TownBattleBonusItemUI reads this field; one handler
		// serves both raid and guild ends.
		_townBattleEnd = packet.GetBsonPacket<S2C_Town_Battle_End>();
		switch ((TownBattleEndResult)_townBattleEnd.result)
		{
		case TownBattleEndResult.kSuccess:
			TownBattleUI.Instance.ShowTownBattleFinish();
			break;
		default:
			// On failure, the box is handed TownBattleUI's object and "GoBack" instead of the
			// finish being shown.
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), _townBattleEnd.result), TownBattleUI.Instance.gameObject, "GoBack");
			break;
		}
	}

	void Recv_S2C_Castle_Mission_End(CPacket packet)
	{
		_castleMissionEnd = packet.GetBsonPacket<S2C_Castle_Mission_End>();
		// Castle missions use 0 for success.
		if (_castleMissionEnd.result == 0)
		{
			TownBattleUI.Instance.ShowTownBattleFinish();
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), _castleMissionEnd.result), TownBattleUI.Instance.gameObject, "GoBack");
		}
	}

	/// <summary>
	/// The player gave up: the battle ends with what has been destroyed so far.
	/// </summary>
	public void StopTownBattle()
	{
		// If the battle is no longer playing, TownBattleEnd returns and only the UI call takes
		// effect.
		TownBattleUI.Instance.StopCancel();
		TownBattleEnd();
	}

	/// <summary>
	/// Only forwards to TownBattleUI; the battle state stays as it is.
	/// </summary>
	public void StopCancel()
	{
		TownBattleUI.Instance.StopCancel();
	}

	#endregion
}
