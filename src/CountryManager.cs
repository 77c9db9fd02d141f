using UnityEngine;

/// <summary>
/// The player's country, kept in PlayerPrefs beside the language. Until one is chosen the country
/// follows the language.
/// </summary>
public class CountryManager
{
    public static CountryTypeEnum GetCountry()
    {
        int result = PlayerPrefs.GetInt("HKCountry", 0);
        if (result == 0)
        {
            result = (int)LanguageManager.GetLanguage();
            PlayerPrefs.SetInt("HKCountry", result);
            PlayerPrefs.Save();
        }
        return (CountryTypeEnum)result;
    }

    public static void ChangeCountry(int country)
    {
        PlayerPrefs.SetInt("HKCountry", country);
        PlayerPrefs.Save();
    }
}
