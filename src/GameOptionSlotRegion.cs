using UnityEngine;

/// <summary>
/// One row of the options screen's country or language list; choosing it makes its country row
/// the options screen's pending choice.
/// </summary>
public class GameOptionSlotRegion : MonoBehaviour
{
    public UIToggle _toggleSlot;
    public UISprite _spriteCountryIcon;
    public UILabel _labelName;

    int _countryID;

    public int COUNTRY_ID
    {
        get { return _countryID; }
        set { _countryID = value; }
    }

    public void CountrySetting()
    {
        CountryTableData data = Table<CountryTableData>.GetProperty(_countryID);
        _spriteCountryIcon.spriteName = data.CountryIcon;
        _labelName.text = data.Name;
    }

    public void LanguageSetting()
    {
        CountryTableData data = Table<CountryTableData>.GetProperty(_countryID);
        _spriteCountryIcon.spriteName = data.CountryIcon;
        _labelName.text = data.Language;
    }

    /// <summary>The toggle's callback.</summary>
    public void OnClickSlot()
    {
        if (_toggleSlot.value)
            GameOptionsUI.Instance.COUNTRY_ID = _countryID;
    }
}
