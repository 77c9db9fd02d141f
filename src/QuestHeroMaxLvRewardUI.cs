/*
 * A panel that Awake registers as the static instance and hides; Show fills one name, level and
 * icon per hero, Hide hides it again, and OnDestroy clears the instance.
 */
using UnityEngine;

/// <summary>
/// Tells which heroes reached the maximum level in the run just played, one slot each.
/// </summary>
public class QuestHeroMaxLvRewardUI : MonoBehaviour
{
    public static QuestHeroMaxLvRewardUI instance = null;

    public UISprite[] _sprite_HeroIcon;
    public UILabel[] _label_HeroName;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void Show(HeroCharacter[] heroes)
    {
        gameObject.SetActive(true);
        // Slots follow the label array and use the icon at the same index, so _sprite_HeroIcon
        // must be at least as long; extra heroes are not shown, and null or missing entries hide
        // their slot.
        for (int i = 0; i < _label_HeroName.Length; i++)
        {
            bool show = i < heroes.Length && heroes[i] != null;
            _label_HeroName[i].gameObject.SetActive(show);
            _sprite_HeroIcon[i].gameObject.SetActive(show);
            if (show)
            {
                _label_HeroName[i].text = string.Format("{0} Lv.{1}", heroes[i].Data.Name, heroes[i]._heroInfo.level);
                _sprite_HeroIcon[i].spriteName = heroes[i].Data.IconID;
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
