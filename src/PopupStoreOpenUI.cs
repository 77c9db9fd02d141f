using UnityEngine;

/// <summary>
/// Event store popup; OpenType is the moment a pop store row (its Open_Type column) is offered.
/// </summary>
public class PopupStoreOpenUI : MonoBehaviour
{
	public enum OpenType
	{
		NONE,
		RECENT_LOGOUT
	}
}
