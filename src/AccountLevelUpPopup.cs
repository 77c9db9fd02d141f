/*
 * Singleton popup for an account level change: Awake registers and hides it, Show fills both level
 * labels and the icon and reveals it, and OnClickClose hides it again.
 */
using UnityEngine;

/// <summary>
/// The account level-up notice: the level before and after; it stays up until closed.
/// </summary>
public class AccountLevelUpPopup : MonoBehaviour
{
    public static AccountLevelUpPopup Instance = null;

    public UILabel _label_BeforeLevel;
    public UILabel _label_AfterLevel;
    public UISprite _sprite_LevelIcon;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // The static reference is cleared only while it still points here, so a newer popup that
        // took over Instance keeps its place.
        if (Instance == this)
            Instance = null;
    }

    public void Show(int beforeLevel, int afterLevel)
    {
        _label_BeforeLevel.text = beforeLevel.ToString();
        _label_AfterLevel.text = afterLevel.ToString();
        _sprite_LevelIcon.spriteName = UserInfo.Instance.getAccountLevelIconName();
        gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
