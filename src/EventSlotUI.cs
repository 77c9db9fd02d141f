using UnityEngine;

/// <summary>
/// One running event in the event list: its title, text and the time it still runs.
/// </summary>
public class EventSlotUI : MonoBehaviour
{
	public UILabel _label_Title;
	public UILabel _label_Text;
	public UILabel _label_RemainTime;
	public UIDragCamera drag_camera;

	EventData _info;

	public void SetInfo(EventData info)
	{
		_info = info;
		_label_Title.text = info.title;
		_label_Text.text = info.text;
		_label_RemainTime.text = GameUtil.GetTimeString(info.remain_seconds);
	}
}
