/// <summary>
/// Country ids as the country table numbers them; the language ids (LanguageEnum) share the
/// numbering.
/// </summary>
public enum CountryTypeEnum
{
    kKorea = 1,
    kChina,
    kJapan,
    kUSA
}
