using UnityEngine;

/// <summary>
/// Position markers of a town battle map: where the party starts and where each building stands.
/// Indices 0 to 4 are the five placement spots of the resource buildings, 5 is the castle and 6 to
/// 9 are the gates 1 to 4.
/// </summary>
public class TownPositionInfo : MonoBehaviour
{
	public static TownPositionInfo Instance;

	public GameObject StartPositionObj;
	public GameObject[] TownObjectPositionObj;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		// A battle map starts the town battle that was waiting for it.
		if (TownBattleManager.Instance != null)
			TownBattleManager.Instance.OnTownSceneLoaded();
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Marker index of a building: its placement spot for resource buildings, 5 for the castle,
	/// 6 to 9 for the gates.
	/// </summary>
	public static int GetPositionIndex(TownObjectInfo info)
	{
		TownObjectTypeEnum type = info.tableData.TownObjectType;
		if (type == TownObjectTypeEnum.kCastle)
			return 5;
		if (type >= TownObjectTypeEnum.kGate1 && type <= TownObjectTypeEnum.kGate4)
			return 6 + (type - TownObjectTypeEnum.kGate1);
		return info.town_place_index;
	}
}
