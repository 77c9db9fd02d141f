using UnityEngine;

/// <summary>
/// Shown in the arena while the player's party is down, until it comes back.
/// </summary>
public class PvpArenaResponUI : MonoBehaviour
{
    public static PvpArenaResponUI Instance = null;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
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
