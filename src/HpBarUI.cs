using UnityEngine;

/// <summary>
/// The bar over a character in battle: its HP as a fill, its nickname, and the damage and heal
/// numbers that pop up from it.
/// </summary>
public class HpBarUI : MonoBehaviour
{
    public UISprite _bg;
    public GameObject _progressBar;
    public UISprite _progress;
    public UILabel _lblNickName;

    private Character _player;

    public void SetPlayer(Character player)
    {
        _player = player;
    }

    public void SetProgress(float value)
    {
        _progress.fillAmount = value;
    }

    public void SetNickName(string nickName)
    {
        _lblNickName.text = nickName;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _progressBar.SetActive(true);
    }

    /// <summary>
    /// A number rises from the bar for a second: red for damage, blue for fixed damage, green for
    /// a heal.
    /// </summary>
    public void AddDamageEffect(int value, bool isFixDamage)
    {
        GameObject font = LinkObjects.Instance.DamageFont_Red;
        if (value > 0)
        {
            font = LinkObjects.Instance.DamageFont_Green;
        }
        else if (isFixDamage)
        {
            font = LinkObjects.Instance.DamageFont_Blue;
        }
        GameObject unit = NGUITools.AddChild(gameObject, font);
        unit.GetComponent<UILabel>().text = value > 0 ? string.Format("+{0}", value) : value.ToString();
        Destroy(unit, 1f);
    }

    void Update()
    {
        if (_player != null && (int)_player._maxHp > 0)
        {
            SetProgress((float)_player._hp / (float)_player._maxHp);
        }
    }
}
