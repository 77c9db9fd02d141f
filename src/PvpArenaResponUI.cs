using UnityEngine;

/// <summary>
/// Shown in the arena while the player's party is down, until it comes back: its button asks the
/// arena server for the rebirth.
/// </summary>
public class PvpArenaResponUI : MonoBehaviour
{
    public static PvpArenaResponUI Instance = null;

    public UIButton _btnRebirth;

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

    public void OnClickRebirth()
    {
        PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_UserRebirth();
    }
}
