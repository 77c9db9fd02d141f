using UnityEngine;

/// <summary>
/// A guardian shown on an enemy's info screen: icon, grade stars and level. A missing row hides
/// the slot; a closed slot shows its lock instead.
/// </summary>
public class GuardianGradeSlot : MonoBehaviour
{
	public UISprite _sprite_Icon;
	public UISprite[] _sprite_Stars;
	public UILabel _label_Level;
	public GameObject _lockObj;

	public void Set(GuardianTableData data, bool isOpen, int level)
	{
		if (data == null)
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);
		_lockObj.SetActive(!isOpen);
		_sprite_Icon.spriteName = data.IconID;
		for (int i = 0; i < _sprite_Stars.Length; i++)
		{
			_sprite_Stars[i].gameObject.SetActive(i < data.Grade);
		}
		_label_Level.text = string.Format("Lv{0}", level);
	}
}
