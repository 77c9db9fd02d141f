using UnityEngine;

public class LanguageManager
{

    public static LanguageEnum GetLanguage()
    {
        // A stored 0 means no choice yet, so the LanguageEnum value that casts to 0 can never be
        // kept as a choice.
        int result = PlayerPrefs.GetInt("HKLanguage", 0);
        LanguageEnum lang = LanguageEnum.kEnglish;
        //값이 없으면 설정으로 할당한다.
        if (result == 0)
        {
            // The system language is read only on first use. After that the saved value wins, even
            // if the device language changes.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    lang = LanguageEnum.kKorean;
                    break;
                case SystemLanguage.English:
                    lang = LanguageEnum.kEnglish;
                    break;
                case SystemLanguage.Chinese:
                    lang = LanguageEnum.kChinese;
                    break;
                case SystemLanguage.Japanese:
                    lang = LanguageEnum.kJapanese;
                    break;
                default:
                    lang = LanguageEnum.kEnglish;
                    break;
            }
            result = (int)lang;
            // The detected language is saved right away, so later calls return the same value
            // without detecting it again.
            PlayerPrefs.SetInt("HKLanguage", (int)lang);
            PlayerPrefs.Save();
        }

        // Any nonzero saved value is cast as is, including ones outside the four handled
        // languages; the path methods then return an empty string.
        return (LanguageEnum)result;
    }

    /// <summary>
    /// 언어 설정.
    /// (설정을 바꾸면 게임을 초기화해야함)
    /// 투명 인트로 씬으로 바꾸고 파일 재설치.  (안드로이드 전용임)
    /// </summary>
    /// <param name="lang"></param>
    public static void ChangeLanguage(int lang)
    {
        //바뀔 값을 넣어준다. (넣고 저장)
        PlayerPrefs.SetInt("HKLanguage", lang);
        // The new value is saved before restarting, so the restarted game reads it through
        // GetLanguage.
        PlayerPrefs.Save();
        //게임을 시작한다.
        if (PlatformHelper.Instance != null)
            PlatformHelper.Instance.ReStartGame();
    }

    /// <summary>
    /// UI 이미지와 Xml이 있는 경로를 반환합니다.
    /// (인트로 안에서.)
    /// </summary>
    /// <returns></returns>
    public static string GetXmlPath()
    {
        // This path is always Korean, whatever language is chosen.
        return "Resources/XML/Korean/";
    }

    /// <summary>
    /// 내부 패키지에 있는 Xml 파일의 정보들 경로를 반환합니다.
    /// 예시 
    /// item이 쓰고 있는 언어 경로가 kKorean이라면 path = "Resources/XMLInPackage/Korean/" 이고
    /// 이 경로에는 게임 전체의 언어 설정 경로인 "Resources/DataTable/Game/Korean" , "Resources/XML/Korean/" 에 없는 나머지 Xml 파일들이 존재합니다.
    /// kChinese이거나 다른 나라용이라면 path = "Resources/XMLInPackage/Chinese/", "Resources/XMLInPackage/Japanese/", "Resources/XMLInPackage/English/" 이렇게 언어 설정이 바뀝니다.
    /// </summary>
    /// <returns></returns>
    public static string GetXmlInPackagePath()
    {
        LanguageEnum lang = GetLanguage();

        switch (lang)
        {
            case LanguageEnum.kKorean:
                return "Resources/XMLInPackage/Korean/";
            case LanguageEnum.kEnglish:
                return "Resources/XMLInPackage/English/";
            case LanguageEnum.kChinese:
                return "Resources/XMLInPackage/Chinese/";
            case LanguageEnum.kJapanese:
                return "Resources/XMLInPackage/Japanese/";
            default:
                // Language values outside the four cases give an empty path, so callers build a
                // path from just the base folder.
                return string.Empty;
        }
    }

    /// <summary>
    /// 언어에 따른 텍스트 테이블 경로를 반환합니다.
    /// </summary>
    public static string GetTextTablePath()
    {
        //언어에 따른 경로를 반환한다.
        LanguageEnum lang = GetLanguage();

        switch (lang)
        {
            case LanguageEnum.kKorean:
                return "Resources/DataTable/Game/Korean/";
            case LanguageEnum.kEnglish:
                return "Resources/DataTable/Game/English/";
            case LanguageEnum.kChinese:
                return "Resources/DataTable/Game/Chinese/";
            case LanguageEnum.kJapanese:
                return "Resources/DataTable/Game/Japanese/";
            default:
                return string.Empty;
        }
    }

    public static string GetCdnFolder()
    {
        switch (GetLanguage())
        {
            case LanguageEnum.kKorean:
                return "korean";
            case LanguageEnum.kEnglish:
                return "english";
            case LanguageEnum.kChinese:
                return "chinese";
            case LanguageEnum.kJapanese:
                return "japanese";
            default:
                // Unhandled languages give an empty folder name.
                return string.Empty;
        }
    }
}
