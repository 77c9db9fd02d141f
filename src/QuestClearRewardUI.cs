using UnityEngine;

/// <summary>
/// The first-clear reward of the stage just cleared: the item and its count from the stage's
/// reward row. It stays until the player closes it.
/// </summary>
public class QuestClearRewardUI : MonoBehaviour
{
    public static QuestClearRewardUI Instance = null;

    public UISprite _sprite_Icon;
    public UILabel _label_Name;
    public UILabel _label_Count;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        AdvRewardTableData reward = Table<AdvRewardTableData>.GetProperty(QuestManager.Instance._currentQuestIdx);
        if (reward != null)
        {
            ItemTableData item = Table<ItemTableData>.GetProperty(reward.FirstRewardItemID);
            _sprite_Icon.spriteName = item.IconID;
            _label_Name.text = item.Name;
            _label_Count.text = reward.FirstRewardItemCount.ToString();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
