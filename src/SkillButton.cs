/*
 * Shows one skill's icon, level and cooldown on an NGUI button. SetSkillButton stores the table
 * data and links this button and a SkillCoolTime in both directions. Update then mirrors that
 * object's remaining time and fill every frame, showing the overlay and count while time remains
 * and hiding them otherwise. SetSkilBuutonDisable turns the slot into an empty one that Update
 * ignores. The animation methods play the on and play clips when an Animation component is
 * present.
 */
using UnityEngine;

public class SkillButton : MonoBehaviour
{
    /// <summary>
    /// 스킬 아이콘
    /// </summary>
    public UISprite _skillIcon;

    /// <summary>
    /// 쿨타임 이미지
    /// </summary>
    public UISprite _coolTimeSprite;

    /// <summary>
    /// 쿨타임 텍스트
    /// </summary>
    public UILabel _coolTimeLabel;

    /// <summary>
    /// 비활성화 이미지
    /// </summary>
    public UISprite _disableSprite;

    /// <summary>
    /// 스킬 쿨타임
    /// </summary>
    SkillCoolTime _skillCoolTime;
    /// <summary>
    /// 쿨타임
    /// </summary>
    float _coolTime = 0.0f;
    /// <summary>
    /// 글로벌 쿨타임
    /// </summary>
    float _globalCoolTime = 0.0f;

    /// <summary>
    /// 버튼
    /// </summary>
    public UIButton _button;

    /// <summary>
    /// 빈슬롯인지 체크
    /// </summary>
    bool _isDisable = false;

    /// <summary>
    /// Grade markers chosen by skill level: neither at level 1, the first at level 2, and the
    /// second at level 3 and above.
    /// </summary>
    public UISprite _skillGrade_1;
    public UISprite _skillGrade_2;
    public UILabel _label_skillLevel;

    public SkillInfoTableData _skillData;

    /// <summary>
    /// Level label colors that SetSkillButton applies for level 1, level 2, and level 3 or higher.
    /// </summary>
    Color _levelColor_1 = new Color(0.53333336f, 1, 0, 1);
    Color _levelColor_2 = new Color(1, 0.8666667f, 0, 1);
    Color _levelColor_3 = new Color(1, 0.63529414f, 0, 1);

    // Use this for initialization
    void Start()
    {
        // Starts with the count hidden and an empty fill before any cooldown has been read.
        _coolTimeLabel.gameObject.SetActive(false);
        _coolTimeSprite.fillAmount = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Empty slots, and buttons not yet bound to a SkillCoolTime, skip the per-frame refresh.
        if (_isDisable)
            return;

        if (_skillCoolTime == null)
            return;

        if (_skillCoolTime._waitCoolTime > 0.0f)
        {
            _coolTimeSprite.fillAmount = _skillCoolTime._fillAmount;
            // The count adds 1 before truncating, so 0.4 remaining shows 1 and 2.7 shows 3.
            _coolTimeLabel.text = ((int)(_skillCoolTime._waitCoolTime + 1)).ToString();

            // The activeSelf checks avoid calling SetActive every frame when the state already
            // matches.
            if (!_coolTimeLabel.gameObject.activeSelf)
            {
                _coolTimeLabel.gameObject.SetActive(true);
            }

            if (!_coolTimeSprite.gameObject.activeSelf)
            {
                _coolTimeSprite.gameObject.SetActive(true);
            }
        }
        else
        {
            if (_coolTimeLabel.gameObject.activeSelf)
            {
                _coolTimeLabel.gameObject.SetActive(false);
            }

            if (_coolTimeSprite.gameObject.activeSelf)
            {
                _coolTimeSprite.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 활성 애니메이션
    /// </summary>
    public void EnableAni()
    {
        _coolTimeLabel.gameObject.SetActive(false);
        Animation ani = gameObject.GetComponent<Animation>();
        if (ani != null)
        {
            ani.Play("on");
        }
    }

    /// <summary>
    /// 활성 색상 변경
    /// </summary>
    void OnEnable()
    {
        // Replays the on clip each time the object becomes active.
        Animation ani = gameObject.GetComponent<Animation>();
        if (ani != null)
        {
            ani.Play("on");
        }
    }

    /// <summary>
    /// 스킬 버튼 설정
    /// </summary>
    /// <param name="skillData"></param>
    /// <param name="skillCoolTime"></param>
    public void SetSkillButton(SkillInfoTableData skillData, SkillCoolTime skillCoolTime)
    {
        _skillData = skillData;

        if(_button != null)
        {
            // All four button states use the same icon, so pressing, hovering or disabling does
            // not swap the image.
            _button.normalSprite = _skillData.SkillIcon;
            _button.pressedSprite = _skillData.SkillIcon;
            _button.disabledSprite = _skillData.SkillIcon;
            _button.hoverSprite = _skillData.SkillIcon;
        }

        _skillIcon.spriteName = _skillData.SkillIcon;
        _skillCoolTime = skillCoolTime;
        // Hands this button to the cooldown object, linking the two both ways.
        _skillCoolTime.SetSkillButton(this);

        _coolTimeLabel.gameObject.SetActive(false);
        if (_disableSprite != null)
        {
            _disableSprite.gameObject.SetActive(false);
        }

        _isDisable = false;

        if(_label_skillLevel != null)
        {
            _label_skillLevel.text = string.Format("Lv.{0}", _skillData.SkillLevel);
        }

        // Levels above 3 fall into default and look the same as level 3.
        switch (_skillData.SkillLevel)
        {
            case 1:
                {
                    if (_skillGrade_1 != null)
                        _skillGrade_1.gameObject.SetActive(false);

                    if (_skillGrade_2 != null)
                        _skillGrade_2.gameObject.SetActive(false);

                    _label_skillLevel.color = _levelColor_1;
                }
                break;
            case 2:
                {
                    if (_skillGrade_1 != null)
                        _skillGrade_1.gameObject.SetActive(true);

                    if (_skillGrade_2 != null)
                        _skillGrade_2.gameObject.SetActive(false);

                    _label_skillLevel.color = _levelColor_2;
                }
                break;
            case 3:
                {
                    if (_skillGrade_1 != null)
                        _skillGrade_1.gameObject.SetActive(false);

                    if (_skillGrade_2 != null)
                        _skillGrade_2.gameObject.SetActive(true);

                    _label_skillLevel.color = _levelColor_3;
                }
                break;
            default:
                {
                    if (_skillGrade_1 != null)
                        _skillGrade_1.gameObject.SetActive(false);

                    if (_skillGrade_2 != null)
                        _skillGrade_2.gameObject.SetActive(true);

                    _label_skillLevel.color = _levelColor_3;
                }
                break;
        }
    }

    /// <summary>
    /// 스킬 버튼 비활성화
    /// </summary>
    public void SetSkilBuutonDisable()
    {
		// Clearing the data and setting _isDisable makes Update return at once, so the hidden
		// overlay stays hidden.
		_skillData = null;

        _isDisable = true;
        if(_disableSprite != null)
        {
            _disableSprite.gameObject.SetActive(true);
        }

        if (_skillGrade_1 != null)
        {
            _skillGrade_1.gameObject.SetActive(false);
        }

        if (_skillGrade_2 != null)
        {
            _skillGrade_2.gameObject.SetActive(false);
        }

        if (_coolTimeSprite != null)
        {
            _coolTimeSprite.gameObject.SetActive(false);
        }

        if (_coolTimeLabel != null)
        {
            _coolTimeLabel.gameObject.SetActive(false);
        }

        if(_label_skillLevel != null)
        {
            _label_skillLevel.text = string.Empty;
        }
    }

    /// <summary>
    /// 클릭 플레이
    /// </summary>
    public void PlayClick()
    {
        Animation ani = gameObject.GetComponent<Animation>();
        if (ani != null)
        {
            ani.Play("play");
        }
    }

    /// <summary>
    /// 쿨타임 리셋
    /// </summary>
    public void ResetCoolTime()
    {
        // Zeroing the remaining time makes the next Update hide the count and overlay, as long as
        // the button is not disabled.
        if(_skillCoolTime != null)
        {
            _skillCoolTime._waitCoolTime = 0;
        }
    }
}
