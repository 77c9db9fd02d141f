using UnityEngine;

/// <summary>
/// Base of a window screen: shown and hidden over its own object.
/// </summary>
public class UIWindow : MonoBehaviour
{
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
