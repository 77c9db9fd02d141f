using UnityEngine;

/// <summary>
/// Building health bar that stays hidden until first damaged, then shows a trailing bar that falls
/// toward current health.
/// </summary>
public class TownObjectHpBar : MonoBehaviour {
    
    /// <summary>
    /// Boss Hp bar
    /// </summary>
    public GameObject bossHpBarUIObj;
    /// <summary>
    /// Hp filled sprite
    /// </summary>
    public UISprite _filledSprite_BossHp;
    /// <summary>
    /// Hp animation sprite
    /// </summary>
    public UISprite _filledSprite_AniBossHp;
    /// <summary>
    /// Owner
    /// </summary>
    Character _owner;

    // Use this for initialization
    void Start()
    {
        bossHpBarUIObj.SetActive(false);

    }

    /// <summary>
    /// Show hp bar
    /// </summary>
    public void Show()
    {
        this.gameObject.SetActive(true);
        bossHpBarUIObj.gameObject.SetActive(true);
    }
    /// <summary>
    /// Hide hp bar
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// Set owner character
    /// </summary>
    /// <param name="owner"></param>
    public void SetCharacter(Character owner)
    {
        _owner = owner;
    }

    /// <summary>
    /// Hp bar update
    /// </summary>
    void Update()
    {
        if (_owner != null)
        {
            // The bar is only shown once health falls below full.
            if(!bossHpBarUIObj.activeSelf)//안켜져 있을땐...
            {
                if (_owner._hp < _owner._maxHp)//풀피보다 깎일때
                {
                    bossHpBarUIObj.SetActive(true);
                }
            }
            else
            {
                
                float f = _filledSprite_BossHp.fillAmount;
                float ch = (float)_owner._hp / (float)_owner._maxHp;
                if (f != ch)
                {
                    _filledSprite_BossHp.fillAmount = ch;
                    // On a health change the trailing bar starts from the previous fill, so the
                    // lost part is visible.
                    _filledSprite_AniBossHp.fillAmount = f;
                }
                
                float f2 = _filledSprite_AniBossHp.fillAmount;
                if (ch < f2)
                {
                    // Drains at one full bar per second and never past current health, e.g. 0.8
                    // down to 0.5 takes 0.3 seconds.
                    f2 -= Time.deltaTime;
                    if (f2 < ch)
                    {
                        f2 = ch;
                    }
                    _filledSprite_AniBossHp.fillAmount = f2;
                }

                if(ch <= 0)
                {
                    // Hides the whole object, so Update stops for good until Show is called.
                    Hide();
                }
            }
        }
    }

  
}
