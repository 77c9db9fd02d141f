/// <summary>
/// Skill use targets: Self at 0 and Enemy at 1.
/// </summary>
public enum SkillUseTarget
{
	Self,
	Enemy
}
