/// <summary>
/// One guild skill that is in force, with its value in 1/10000 units; the skill row follows
/// skill_id.
/// </summary>
public class GuildBuff
{
	public int skill_id;
	public int persent;

	public GuildSkillData Data
	{
		get { return Table<GuildSkillData>.GetProperty(skill_id); }
	}
}
