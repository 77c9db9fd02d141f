using UnityEngine;

/// <summary>
/// One attack on the player's town: the attacker, when, how many buildings fell and what was
/// lost, with a revenge button where the list offers revenge and it has not been taken yet.
/// </summary>
public class TownBattleDefenceSlotUI : MonoBehaviour
{
	public UILabel _label_Nickname;
	public UILabel _label_Time;
	public UILabel _label_DestroyCount;
	public UILabel[] _label_LostPoint;
	public UISprite[] _sprite_Stars;
	public GameObject _revengeButton;

	S2C_Town_Battle_History.History _history;

	public void SetSlot(S2C_Town_Battle_History.History history, bool isRevenge)
	{
		_history = history;

		_label_Nickname.text = history.attacker_nickname;
		_label_Time.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_lastConnectTime"), GameUtil.GetTimeString(history.battle_time));
		_label_DestroyCount.text = history.destroy_object_count.ToString();

		for (int i = 0; i < _sprite_Stars.Length; i++)
		{
			_sprite_Stars[i].gameObject.SetActive(history.destroy_object_count >= Table<GlobalTableData>.GetProperty(string.Format("PlunderGet{0}StarDestoryObjectCount", i + 1)).Note);
		}

		// The labels follow TownObjectTypeEnum from kTree on.
		for (int i = 0; i < _label_LostPoint.Length; i++)
		{
			int lost = history.lost_points != null && i + 1 < history.lost_points.Length ? history.lost_points[i + 1] : 0;
			_label_LostPoint[i].text = lost.ToString("N0");
		}

		_revengeButton.SetActive(isRevenge && !history.is_revenge);
	}

	public void OnClickRevenge()
	{
		if (_history == null || _history.is_revenge)
			return;

		TownBattleManager.Instance.Send_C2S_Town_Battle_Revenge_Start(_history.attacker_uid);
	}
}
