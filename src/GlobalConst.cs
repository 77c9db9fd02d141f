/*
 * Holds shared constants: numeric bases, level, step and grade caps, window depth and size,
 * animation clip names and camera object names. It also resolves hero grade colours through
 * GlobalTableData.
 */
using UnityEngine;

public class GlobalConst {
	public const float kPercentBase = 100.0f;
	public const float kTableFloatBase = 100.0f;
    public const float kGlobalCoolTime = 3;

    public const int kMaxCharacterLevel = 30; // 합성 유닛 업그레이드 시 레벨 : 캐릭터최대레벨
    public const int kMaxCharacterStep = 10;  //합성 유닛의 최대 스탭
    public const int kMaxCharacterGrade = 6;  //합성 유닛의 최대 등급
    
    //UI Layer Depth 지정
    public const int kWindowPanelDepth = 1000;
    /// <summary>
    /// The window panel gets depth 1000 and is placed at Z -1000.
    /// </summary>
    public const float kWindowPanelPositionZ = -1000.0f;

    /// <summary>
    /// The default screen size of 1280 by 720 matches kWindowPanelWidth and kWindowPanelHeight.
    /// </summary>
    public const int kDefaultScreenWidth = 1280;
    public const int kDefaultScreenHeight = 720;

    public const float kPlayerMaxSightDistance = 100.0f;

    public const float kWindowPanelWidth = 1280.0f;
    public const float kWindowPanelHeight = 720.0f;
}
public class CharacterAnimationName {
	/// <summary>
	/// The values are clip name strings and do not always match the constant names: Damaged is
	/// "damage" and BaseAttack is "attack1".
	/// </summary>
	public const string Idle = "idle";
	public const string Run = "run";
	public const string Appear = "appear";
	public const string Die = "die";
	public const string Damaged = "damage";
	
	public const string BaseAttack = "attack1";
    public const string BaseAttack2 = "attack2";
	
    public const string Skill = "skill";
    public const string Skill1 = "skill1";
    public const string Skill2 = "skill2";
    public const string Skill3 = "skill3";
    public const string Skill4 = "skill4";
    public const string Skill5 = "skill5";
    public const string Skill6 = "skill6";
    
	public const string Stun = "stun";
    public const string Stand = "stand";
    public const string Stand1 = "stand1";
    public const string Dash = "dash";
}

public class HeroGradeColor
{
    /// <summary>
    /// Grades 1 to 7 read the row keyed HeroGradeColor_N and return its StringNote. Any other
    /// grade, such as 0, 8 or a negative value, falls back to the grade 1 row. Every call does a
    /// fresh table lookup.
    /// </summary>
    public static string GetHeroGradeColor(int grade){
        switch (grade) {
            case 1:
                return Table<GlobalTableData>.GetProperty("HeroGradeColor_1").StringNote;
            case 2:
                return Table<GlobalTableData>.GetProperty("HeroGradeColor_2").StringNote;
            case 3:
                return Table<GlobalTableData>.GetProperty("HeroGradeColor_3").StringNote;
            case 4:
                return Table<GlobalTableData>.GetProperty("HeroGradeColor_4").StringNote;
            case 5:
                return Table<GlobalTableData>.GetProperty("HeroGradeColor_5").StringNote;
            case 6:
                return Table<GlobalTableData>.GetProperty("HeroGradeColor_6").StringNote;
            case 7:
                return Table<GlobalTableData>.GetProperty("HeroGradeColor_7").StringNote;
            default:
                return Table<GlobalTableData>.GetProperty("HeroGradeColor_1").StringNote;
        }
    }

    
}
class TownConst {
    public const int kMaxTownPlace = 20;
}

public class TutorialConst {
    public const int kMaxDialogueText = 5;
}

public class CameraName
{
    /// <summary>
    /// These are GameObject names of cameras, compared as exact strings.
    /// </summary>
    public const string UI_Layer1 = "UI Camera1";
    public const string UI_Layer2 = "UI Camera2";
    public const string UI_Layer3 = "UI Camera3";
    public const string UI_Someone = "SomeoneCamera";
    public const string UI_CommonInfo_Char = "Stage2(CharInfo)";
}
