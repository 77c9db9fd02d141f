/*
 * Pops up the item of a gather event with the gathered count. Show looks up the event's item icon,
 * plays the appear animation and starts the Hide coroutine, which deactivates the popup one second
 * later.
 */
using UnityEngine;
using System.Collections;

public class GetCollectItemUI : MonoBehaviour {
	public static GetCollectItemUI Instance;

	public UISprite _sprite_ItemIcon;
	public UILabel _label_Count;

	public Animation _appearAnimation;

	// Use this for initialization
	void Awake () {
		Instance = this;

		gameObject.SetActive (false);
	}
	
	public void Show(EventGatherType eventType, int count) {
		GatherEventInfo info = UserInfo.Instance.GetGatherEventInfo (eventType);

		ItemTableData table = Table<ItemTableData>.GetProperty (info.gather_item_table_id);

		_sprite_ItemIcon.spriteName = table.IconID;
		// The count gets group separators from the current culture, so 12345 shows as X 12,345
		// under an English culture.
		_label_Count.text = string.Format ("X {0}", count.ToString ("#,##0"));

		gameObject.SetActive (true);
		_appearAnimation.Play ("appear");

		StartCoroutine ("Hide");
	}

	IEnumerator Hide() {
		yield return new WaitForSeconds (1.0f);

		gameObject.SetActive (false);
	}
}
