/// <summary>
/// One skill of a hero's saved skill order: the skill id and its 1-based place.
/// </summary>
public class SkillOrderInfo
{
	public int skill_id;
	public int skill_idx;
}
