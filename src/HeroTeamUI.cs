using UnityEngine;

/// <summary>
/// The team screen of the hero screens: which of the three teams is chosen, which building's
/// placement is shown, and the building icons. _isUpdate turns true again once the server has
/// answered every request sent.
/// </summary>
public class HeroTeamUI : MonoBehaviour
{
	public enum MemberArrow
	{
		NONE,
	}

	public static HeroTeamUI Instance;

	public MemberArrow _arrowState = MemberArrow.NONE;
	public bool _isUpdate = true;
	public string[] _buildingImgs;		// HeroInven.PlacementEnum 순서

	private int _selectTeam = 1;
	private HeroInven.PlacementEnum _placementStatus = HeroInven.PlacementEnum.kCastle;

	public HeroInven.PlacementEnum PlacementStatus
	{
		get { return _placementStatus; }
	}

	void Awake()
	{
		Instance = this;
	}

	public void Start()
	{
		if (HeroInven.Instance != null)
			_selectTeam = HeroInven.Instance.HeroInvenData.selectPartyNumber + 1;
	}

	void Update()
	{
		if (!_isUpdate && PacketManager.Instance._recvWaitPacketSeq.Count == 0)
			_isUpdate = true;
	}

	public int GetSelectTeam()
	{
		return _selectTeam;
	}

	public void SetSelectTeam(int team)
	{
		_selectTeam = team;
	}

	public void MemberClear()
	{
		_arrowState = MemberArrow.NONE;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public string GetBuidlingImgStrFromType(HeroInven.PlacementEnum type)
	{
		if (_buildingImgs != null && 0 <= (int)type && (int)type < _buildingImgs.Length)
			return _buildingImgs[(int)type];
		return string.Empty;
	}
}
