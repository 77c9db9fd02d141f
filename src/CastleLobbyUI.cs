using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's own town (castle lobby): one TownObject per building of TownInfo's town data,
/// standing on the map's position markers, the lobby buttons, building placement and the castle
/// mission info.
/// </summary>
public class CastleLobbyUI : MonoBehaviour
{
	public static CastleLobbyUI Instance;

	/// <summary>The lobby's buttons, hidden while a building's screen is open.</summary>
	public GameObject _uiObj;
	/// <summary>Marks the building being moved in placement mode.</summary>
	public GameObject _placementEffect;

	public bool IsAutoSkill = false;

	S2C_Castle_Mission_Info _myCastleMissionInfo;
	public S2C_Castle_Mission_Info MyCastleMissionInfo { get { return _myCastleMissionInfo; } }

	List<TownObject> _townObjects = new List<TownObject>();
	TownObjectInfo[] _builtFrom;

	/// <summary>The castle's level, which limits every other building's upgrade.</summary>
	public int SaveCastleLeve
	{
		get
		{
			TownObjectInfo castle = TownInfo.Instance.GetCastleTownObjectInfo();
			return castle != null ? castle.tableData.Grade : 0;
		}
	}

	void Awake()
	{
		Instance = this;
		PacketManager.Instance.AddPacket(PacketType.Castle_Mission_Info, Recv_S2C_Castle_Mission_Info);
		PacketManager.Instance.AddPacket(PacketType.Town_Object_Place, Recv_S2C_Town_Object_Place);
		gameObject.SetActive(false);
	}

	void Update()
	{
		// The buildings follow the town data: a new reply from the server rebuilds them.
		if (TownInfo.Instance != null && TownInfo.Instance.TownInfoData != null &&
		    TownInfo.Instance.TownInfoData.town_objects != _builtFrom)
		{
			TownSceneLoadComplete();
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
		TownLobbyUIObjectShow();
		TopInfoUI.Instance.Show();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
		TownSceneLoadComplete();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void TownLobbyUIObjectShow()
	{
		_uiObj.SetActive(true);
	}

	public void TownLobbyUIObjectHide()
	{
		_uiObj.SetActive(false);
	}

	/// <summary>
	/// Puts one building object on its marker for each building of the town data.
	/// </summary>
	public void TownSceneLoadComplete()
	{
		DestroyTownObject();

		if (TownPositionInfo.Instance == null || TownInfo.Instance.TownInfoData == null || TownInfo.Instance.TownInfoData.town_objects == null)
			return;

		_builtFrom = TownInfo.Instance.TownInfoData.town_objects;
		for (int i = 0; i < _builtFrom.Length; i++)
		{
			GameObject obj = new GameObject("TownObject");
			TownObject townObject = obj.AddComponent<TownObject>();
			townObject.SetInfo(_builtFrom[i]);
			PlaceTownObject(townObject);
			_townObjects.Add(townObject);
		}
	}

	void PlaceTownObject(TownObject townObject)
	{
		Transform marker = TownPositionInfo.Instance.TownObjectPositionObj[TownPositionInfo.GetPositionIndex(townObject._info)].transform;
		townObject.transform.parent = marker;
		townObject.transform.localPosition = Vector3.zero;
	}

	public void DestroyTownObject()
	{
		for (int i = 0; i < _townObjects.Count; i++)
		{
			if (_townObjects[i] != null)
				Destroy(_townObjects[i].gameObject);
		}
		_townObjects.Clear();
		_builtFrom = null;
	}

	/// <summary>
	/// Moves the building of the given type to placement spot idx; a building already there takes
	/// the moved one's old spot. Nothing is sent until SendSaveTownPlacement.
	/// </summary>
	public void ChangeTownObjectPlacement(int townObjectType, int idx)
	{
		TownObjectInfo moved = TownInfo.Instance.GetTownObjectFromType((TownObjectTypeEnum)townObjectType);
		if (moved == null || moved.town_place_index == idx)
			return;

		TownObjectInfo[] all = TownInfo.Instance.TownInfoData.town_objects;
		for (int i = 0; i < all.Length; i++)
		{
			TownObjectTypeEnum type = all[i].tableData.TownObjectType;
			if (all[i] != moved && type > TownObjectTypeEnum.kNone && type < TownObjectTypeEnum.kCastle && all[i].town_place_index == idx)
			{
				all[i].town_place_index = moved.town_place_index;
			}
		}
		moved.town_place_index = idx;

		for (int i = 0; i < _townObjects.Count; i++)
		{
			PlaceTownObject(_townObjects[i]);
		}
	}

	/// <summary>
	/// Marks the building picked in placement mode (toggle index 0 is kTree) and its spot's arrow.
	/// </summary>
	public void UpdatePlacementEffect(int selectedIdx)
	{
		TownObjectInfo info = TownInfo.Instance.GetTownObjectFromType((TownObjectTypeEnum)(selectedIdx + 1));
		TownObject townObject = _townObjects.Find(val => val._info == info);
		if (townObject == null)
			return;

		_placementEffect.SetActive(true);
		_placementEffect.transform.position = townObject.transform.position;
		TownObjectPlacementUI.Instance.SetArrowColor(info.town_place_index);
	}

	public void SendSaveTownPlacement()
	{
		_placementEffect.SetActive(false);

		TownObjectInfo[] all = TownInfo.Instance.TownInfoData.town_objects;
		C2S_Town_Object_Place data = new C2S_Town_Object_Place();
		data.uid = new int[all.Length];
		data.town_place_index = new int[all.Length];
		for (int i = 0; i < all.Length; i++)
		{
			data.uid[i] = all[i].uid;
			data.town_place_index[i] = all[i].town_place_index;
		}

		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Town_Object_Place);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Town_Object_Place(CPacket packet)
	{
		S2C_Town_Object_Place data = packet.GetBsonPacket<S2C_Town_Object_Place>();
		if (data.result != 0)
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), data.result));
		}
		TownInfo.Instance.Send_C2S_TownInfo();
	}

	public void OnClickPlacement()
	{
		TownLobbyUIObjectHide();
		TopInfoUI.Instance.Hide();
		TownObjectPlacementUI.Instance.Show();
	}

	public void OnClickTownInfo()
	{
		TownInfoUI.Instance.Show();
	}

	public void OnClickConstellation()
	{
		TownLobbyUIObjectHide();
		ConstellationUI.Instance.Show();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kConstellationUI);
	}

	public void OnCreateItemClick()
	{
		TownLobbyUIObjectHide();
		ItemCreateUI.Instance.Show();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kItemCreateUI);
	}

	public void OnClickCastleBattle()
	{
		CastleBattleUI.Instance.Show();
	}

	public void OnClickCastleMission()
	{
		Send_C2S_Castle_Mission_Info();
	}

	public void Send_C2S_Castle_Mission_Info()
	{
		CPacket packet = new CPacket();
		packet.AddBsonPacket(new C2S_Castle_Mission_Info(), PacketType.Castle_Mission_Info);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Castle_Mission_Info(CPacket packet)
	{
		// The mission info always comes to the mission screen: from the mission button, after a
		// grade change and on the way back from a mission.
		_myCastleMissionInfo = packet.GetBsonPacket<S2C_Castle_Mission_Info>();
		CastleMissionUI.Instance.Show();
	}
}
