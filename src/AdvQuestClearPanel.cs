using UnityEngine;

/// <summary>
/// The stage-clear banner of the battle screen.
/// </summary>
public class AdvQuestClearPanel : MonoBehaviour
{
    public static AdvQuestClearPanel Instance = null;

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
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
