/*
 * Drives a boss HP bar from its owner each frame. The front bar jumps to the current HP ratio,
 * while the trailing bar drains toward it at one full bar per second.
 */
using UnityEngine;

/// <summary>
/// The boss's HP bar at the top of the battle screen, with a trailing bar that falls toward the
/// current HP.
/// </summary>
public class BossHpBar : MonoBehaviour
{
    public UISprite _filledSprite_BossHp;
    public UISprite _filledSprite_AniBossHp;
    public UILabel _label_BossName;

    private Character _owner;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void SetCharacter(Character owner)
    {
        _owner = owner;
        MonsterCharacter monster = owner as MonsterCharacter;
        if (monster != null && monster.Data != null)
        {
            _label_BossName.text = monster.Data.Name;
        }
        _filledSprite_BossHp.fillAmount = 1f;
        _filledSprite_AniBossHp.fillAmount = 1f;
    }

    public void SetZero()
    {
        _filledSprite_BossHp.fillAmount = 0f;
        _filledSprite_AniBossHp.fillAmount = 0f;
    }

    void Update()
    {
        // Stops when no owner is set or max HP is zero or less, which also avoids a division by
        // zero.
        if (_owner == null || (int)_owner._maxHp <= 0)
        {
            return;
        }
        float ch = (float)_owner._hp / (float)_owner._maxHp;
        float f = _filledSprite_BossHp.fillAmount;
        if (f != ch)
        {
            _filledSprite_BossHp.fillAmount = ch;
            // The trailing bar keeps the old fill when that is higher. For example, if HP drops
            // from 0.8 to 0.5, the trail stays at 0.8 and then falls by deltaTime per frame until
            // it reaches 0.5.
            _filledSprite_AniBossHp.fillAmount = Mathf.Max(f, _filledSprite_AniBossHp.fillAmount);
        }
        float f2 = _filledSprite_AniBossHp.fillAmount;
        if (ch < f2)
        {
            _filledSprite_AniBossHp.fillAmount = Mathf.Max(ch, f2 - Time.deltaTime);
        }
    }
}
