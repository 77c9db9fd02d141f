using UnityEngine;

/// <summary>
/// The items picked up during an adventure run, listed on the battle screen.
/// </summary>
public class AdvQuestClear : MonoBehaviour
{
    public static AdvQuestClear Instance = null;

    public UITable _itemTable;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Empties the list for a new run.
    /// </summary>
    public void ItemClear()
    {
        for (int i = _itemTable.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(_itemTable.transform.GetChild(i).gameObject);
        }
    }
}
