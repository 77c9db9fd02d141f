using UnityEngine;

/// <summary>
/// The "connecting" overlay shown while a request or a connection is pending. Hide keeps it up
/// while _donHideUI (an auto-repeating adventure) or _isOpenAnimDonHide (the lobby's opening
/// sequence) is set.
/// </summary>
public class ConnectUI : MonoBehaviour
{
    public static ConnectUI Instance = null;

    public bool _donHideUI = false;
    public bool _isOpenAnimDonHide = false;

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
        if (_donHideUI || _isOpenAnimDonHide)
        {
            return;
        }

        gameObject.SetActive(false);
    }
}
