using UnityEngine;
using System.Collections;

/// <summary>
/// One hero portrait in a guild support slot: the member's main hero, or a hero sent to the
/// member, whose time left counts down and which its sender can recall.
/// </summary>
public class GuildSupportSlotPortraitUI : MonoBehaviour
{
	public UISprite _heroIcon;
	public UISprite _transMark;
	public UILabel _label_Name;
	public UILabel _label_RemainTime;
	public GameObject _discardButton;

	S2C_Guild_Support_Info.Dispatch_Hero _hero;
	GuildSupportSlotUI.SlotTypeEnum _slotType;
	int _remainTime;

	/// <summary>Seconds the sent hero still stays.</summary>
	public int RemainTime { get { return _remainTime; } }

	public void Setup(S2C_Guild_Support_Info.Dispatch_Hero hero, GuildSupportSlotUI.SlotTypeEnum slotType)
	{
		_hero = hero;
		_slotType = slotType;
		gameObject.SetActive(true);

		HeroTableData table = Table<HeroTableData>.GetProperty(hero.hero_tid);
		_heroIcon.spriteName = table != null ? table.IconID : string.Empty;
		_transMark.gameObject.SetActive(hero.trans > 0);
		_label_Name.text = hero.dispatch_member_name;

		bool isDispatch = slotType == GuildSupportSlotUI.SlotTypeEnum.kDispatch;
		_label_RemainTime.gameObject.SetActive(isDispatch);

		// Only the player who sent a hero can recall it.
		_discardButton.SetActive(isDispatch && ClientSocket.Instance._loginResult != null &&
		                         ClientSocket.Instance._loginResult.userID == hero.dispatch_member_uid);

		StopCoroutine("CountDown");
		if (isDispatch)
		{
			_remainTime = hero.remain_time;
			StartCoroutine("CountDown");
		}
	}

	IEnumerator CountDown()
	{
		while (_remainTime > 0)
		{
			_label_RemainTime.text = GameUtil.GetTimeString(_remainTime);
			yield return new WaitForSeconds(1f);
			_remainTime--;
		}
		_label_RemainTime.text = GameUtil.GetTimeString(0);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClickDiscard()
	{
		MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Ask_Guild_Support_Discard"), gameObject, "OnDiscardConfirm", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
	}

	public void OnDiscardConfirm()
	{
		GuildSupportSlotUI slot = GetComponentInParent<GuildSupportSlotUI>();
		if (slot != null)
			slot.OnDiscardConfirm(this);
	}
}
