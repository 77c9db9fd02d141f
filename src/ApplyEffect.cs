using UnityEngine;

/// <summary>
/// The mark of an applied skill effect shown over a character's HP bar for a moment.
/// </summary>
public class ApplyEffect : MonoBehaviour
{
    public UISprite _sprite;

    public void Show(string applyEffectCode)
    {
        gameObject.SetActive(true);
        _sprite.spriteName = applyEffectCode;
        Destroy(gameObject, 1f);
    }
}
