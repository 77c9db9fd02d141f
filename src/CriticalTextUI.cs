using UnityEngine;

/// <summary>
/// A critical or evasion text put on the battle screen where a character's top bone is, rising
/// for a moment before it goes.
/// </summary>
public class CriticalTextUI : MonoBehaviour
{
    private const float kLifeTime = 1f;

    public void SetCriticalText(Vector3 worldPosition)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(worldPosition);
        transform.localPosition = new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, 0f);
        Destroy(gameObject, kLifeTime);
    }

    void Update()
    {
        transform.localPosition += new Vector3(0f, 50f * Time.deltaTime, 0f);
    }
}
