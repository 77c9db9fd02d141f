/*
 * Supported languages, numbered from 1, each tagged with a three-letter Description code.
 */
using System.ComponentModel;

public enum LanguageEnum
{
	[Description("KOR")]
	kKorean = 1,
	[Description("CHN")]
	kChinese,
	[Description("JPN")]
	kJapanese,
	[Description("ENG")]
	kEnglish
}
