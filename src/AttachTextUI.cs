using UnityEngine;

/// <summary>
/// A mark on the battle screen kept over a bone of a character (the monster's exclamation mark)
/// until it ends or the character is gone.
/// </summary>
public class AttachTextUI : MonoBehaviour
{
    private GameObject _attachObj;
    private float _lifeTime = 1f;

    public void SetAttachObj(GameObject attachObj)
    {
        _attachObj = attachObj;
        Follow();
    }

    void Update()
    {
        _lifeTime -= Time.deltaTime;
        if (_attachObj == null || _lifeTime <= 0f)
        {
            Destroy(gameObject);
            return;
        }
        Follow();
    }

    private void Follow()
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(_attachObj.transform.position);
        transform.localPosition = new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, 0f);
    }
}
