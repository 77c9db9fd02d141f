using UnityEngine;

/// <summary>
/// Base of the hero screen states (team, enchant, transcendence, ...): a state is shown or hidden
/// over its own object and remembers whether it is the active one.
/// </summary>
public class HeroUIStateBase : MonoBehaviour
{
	private bool _isActive = false;

	protected virtual void Start()
	{
	}

	public virtual void Show()
	{
		_isActive = true;
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		_isActive = false;
		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return _isActive;
	}

	// 공격, 방어 물약 (모험 준비 화면과 같은 아이템)
	private static readonly int[] PortionTableIds = { 8011, 8021 };

	/// <summary>
	/// For the battle ready states: per potion toggle (attack, defence), the uid of the owned
	/// potion when the toggle is on and one is left, else 0.
	/// </summary>
	protected static int[] SelectPortion(UIToggle[] toggles)
	{
		int[] uids = new int[PortionTableIds.Length];
		for (int i = 0; toggles != null && i < toggles.Length && i < uids.Length; i++)
		{
			ItemInfo info = System.Array.Find(ItemInven.Instance.ItemInvenData.item, item => item.item_table_id == PortionTableIds[i]);
			if (toggles[i] != null && toggles[i].value && info != null && info.stack_count > 0)
				uids[i] = info.uid;
		}
		return uids;
	}
}
