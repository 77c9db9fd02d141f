/*
 * Popup showing a hero's icon, name, how it is obtained and its grade stars. Show fills it from
 * HeroTableData and Hide closes it.
 */
using UnityEngine;

/// <summary>
/// The common information popup of a character: its icon, name, grade and how it is obtained.
/// </summary>
public class CommonInfoUI : MonoBehaviour
{
    public static CommonInfoUI Instance = null;

    public enum GetWayEnum
    {
        NONE,
    }

    public enum CharTypeEnum
    {
        kHero,
    }

    public enum StageTypeEnum
    {
        kCharInfo,
    }

    public UISprite _sprite_Icon;
    public UILabel _label_Name;
    public UILabel _label_GetWay;
    public UISprite[] _sprite_Stars;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Show(StageTypeEnum stageType, CharTypeEnum charType, HeroTableData data)
    {
        gameObject.SetActive(true);
        _sprite_Icon.spriteName = data.IconID;
        _label_Name.text = data.Name;
        // The obtain text stays empty for GetWayEnum.NONE; for any other value, the enum name is
        // used as the message table key.
        _label_GetWay.text = data.GetWay != GetWayEnum.NONE ? InGameMessageTable.GetPropertyFromLanguage(data.GetWay.ToString()) : string.Empty;
        for (int i = 0; i < _sprite_Stars.Length; i++)
        {
            // Grade sets how many stars are shown; for example, grade 3 shows stars 0 to 2 and
            // hides the rest.
            _sprite_Stars[i].gameObject.SetActive(i < data.Grade);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
