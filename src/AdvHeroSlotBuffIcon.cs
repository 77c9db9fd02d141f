using UnityEngine;

/// <summary>
/// A buff icon on the front hero's slot. It lasts the buff's time, which a repeated buff renews
/// through _lifeTime, then removes itself from PlayerManager's buff slots.
/// </summary>
public class AdvHeroSlotBuffIcon : MonoBehaviour
{
    public UISprite _sprite_Icon;
    public float _lifeTime;

    private string _key;

    /// <summary>
    /// The key is the skill ID plus the option type, as the buff slots are keyed; the life time
    /// is the option's second note in hundredths of a second.
    /// </summary>
    public void SetBuff(SkillInfoTableData skill, SkillOptionType optionType)
    {
        _key = skill.ID + optionType.option_Type.ToString();
        _sprite_Icon.spriteName = optionType.option_Icon;
        _lifeTime = optionType.optionNoteList[1] * 0.01f;
    }

    void Update()
    {
        _lifeTime -= Time.deltaTime;
        if (_lifeTime <= 0f)
        {
            DestroyBuff();
        }
    }

    public void DestroyBuff()
    {
        if (PlayerManager.Instance != null && PlayerManager.Instance._buffSloteDic.ContainsKey(_key)
            && PlayerManager.Instance._buffSloteDic[_key] == this)
        {
            PlayerManager.Instance._buffSloteDic.Remove(_key);
        }
        Destroy(gameObject);
    }
}
