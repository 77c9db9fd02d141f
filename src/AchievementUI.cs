using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Achievement screen: AchieveStorage's achievements by mission type (daily, weekly, continued,
/// and one tab for the three event types), claimable ones first, each with its progress and its
/// reward button, and the tab's share of finished achievements.
/// </summary>
public class AchievementUI : MonoBehaviour
{
	/// <summary>AchievementTableData.MissionType.</summary>
	public enum MissionTypeEnum
	{
		kNone,
		kDaily,
		kWeekly,
		kContinue,
		kDailyEvent,
		kWeeklyEvent,
		kContinueEvent
	}

	/// <summary>
	/// One achievement row: title, text, progress and the reward.
	/// </summary>
	public class AchievementSlot : MonoBehaviour
	{
		public AchieveInfo _info;

		public UILabel _label_Title;
		public UILabel _label_Text;
		public UILabel _label_Progress;
		public UISprite _sprite_RewardIcon;
		public UILabel _label_RewardText;
		public UIButton _rewardButton;
		public GameObject _completeObj;

		public void SetInfo(AchieveInfo info)
		{
			_info = info;
			AchievementTableData data = info.Data;
			_label_Title.text = data.Title;
			_label_Text.text = data.Text;
			_label_Progress.text = string.Format("{0}/{1}", Mathf.Min(info.count, data.ConditionCount), data.ConditionCount);
			_sprite_RewardIcon.spriteName = data.RewardIcon_1;
			_label_RewardText.text = data.RewardText_1;
			_rewardButton.isEnabled = info.reward;
			_completeObj.SetActive(IsDone(info) && !info.reward);
		}

		public void OnClickReward()
		{
			if (_info != null && _info.reward)
				AchieveStorage.Instance.Send_C2S_Achieve_Reward(_info.id);
		}
	}

	public static AchievementUI Instance;

	public GameObject _uiObj;
	public UIToggle[] _tabToggles;
	public GameObject _slotRes;
	public UITable _slotTable;
	public UIDraggableCamera _draggableCamera;
	public UILabel _label_Progress;
	public UISprite _sprite_ProgressBar;
	public GameObject _notifyObj;

	MissionTypeEnum _tab = MissionTypeEnum.kDaily;
	List<AchievementSlot> _slots = new List<AchievementSlot>();

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	void Start()
	{
		_uiObj.SetActive(true);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		if (MainLobbyUI.Instance != null)
			MainLobbyUI.Instance.Hide();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kAchievementUI);
		_notifyObj.SetActive(false);
		UpdateItemList();
		UpdateProgress();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void ShowNotify()
	{
		_notifyObj.SetActive(true);
	}

	public void OnClickTab()
	{
		for (int i = 0; i < _tabToggles.Length; i++)
		{
			if (_tabToggles[i].value)
			{
				_tab = (MissionTypeEnum)(i + 1);
				break;
			}
		}
		AchieveStorage.Instance.SetUpdateTimeNewSign((int)_tab);
		UpdateItemList();
		UpdateProgress();
	}

	/// <summary>
	/// The event tab holds all three event types.
	/// </summary>
	bool IsInTab(AchieveInfo info)
	{
		if (info == null || info.Data == null)
			return false;

		MissionTypeEnum type = (MissionTypeEnum)info.Data.MissionType;
		if (_tab >= MissionTypeEnum.kDailyEvent)
			return type >= MissionTypeEnum.kDailyEvent;
		return type == _tab;
	}

	/// <summary>
	/// Claimable first, then those in progress, then the finished ones; by id within each.
	/// </summary>
	public static int Compare(AchieveInfo a, AchieveInfo b)
	{
		int rank = Rank(a).CompareTo(Rank(b));
		return rank != 0 ? rank : a.id.CompareTo(b.id);
	}

	static int Rank(AchieveInfo info)
	{
		if (info.reward)
			return 0;
		return IsDone(info) ? 2 : 1;
	}

	/// <summary>Reached its condition count, as AchieveStorage counts a completion.</summary>
	static bool IsDone(AchieveInfo info)
	{
		return info.Data.ConditionCount <= info.count;
	}

	public void UpdateItemList()
	{
		List<AchieveInfo> list = AchieveStorage.Instance.InfoList != null
			? AchieveStorage.Instance.InfoList.FindAll(IsInTab)
			: new List<AchieveInfo>();
		list.Sort(Compare);

		GameUtil.ShowSlots(_slots, list.Count, _slotTable.gameObject, _slotRes);
		for (int i = 0; i < list.Count; i++)
		{
			_slots[i].SetInfo(list[i]);
		}
		_slotTable.Reposition();
	}

	public void UpdateProgress()
	{
		List<AchieveInfo> list = AchieveStorage.Instance.InfoList != null
			? AchieveStorage.Instance.InfoList.FindAll(IsInTab)
			: new List<AchieveInfo>();
		int done = list.FindAll(IsDone).Count;
		_label_Progress.text = string.Format("{0}/{1}", done, list.Count);
		_sprite_ProgressBar.fillAmount = list.Count > 0 ? (float)done / list.Count : 0f;
	}

	public void OnClickClose()
	{
		Hide();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
		MainLobbyUI.Instance.Show();
	}
}
