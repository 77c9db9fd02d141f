using UnityEngine;

/// <summary>
/// Limits shared by hero code: party arrays are sized by MAX_ADV_TEAM, and stats above
/// MAX_HERO_LEVEL have no next-level percentage.
/// </summary>
public class HeroEnum
{
	/* 파견대 최대 인원 3개	*/
	public const int	MAX_ADV_TEAM = 3;

	/* 파견대 최대 인원 3명	*/
	public const int	MAX_ADV_TEAM_MEMBER = 3;

	/* 강화 재료 최대 5개	*/
	public const int	MAX_HERO_ENCHANT_MATERIAL = 5;

	/* 주인공 최대 강화 단계 = 11 id가 1~10까지 만 존재하여 11값을 쓴다. */
	public const int	MAX_HERO_ENCHANT_STEP = 11;

	/* 최대 진화 재료 5개	*/
	public const int	MAX_HERO_EVOLUTION_MATERIAL = 5;

	/* 최대 레벨 30	*/
	public const int	MAX_HERO_LEVEL = 30;

	/* 진화 횟수 (희귀도) 6성 입니당.	*/
	public const int 	MAX_HERO_GRADE = 6;

	/* 스킬의 실제 최대 레벨은 2임. 스킬 습득할때만 3레벨짜리임. */
	public const int	MAX_HERO_SKILL_LEVEL = 2;

	public const int	MAX_HERO_SKILL_SLOT = 4;

	public const string	TempNotSupport		= "준비중";

	/// <summary>
	/// kUnknown is 0, so a default-initialised Position means none.
	/// </summary>
	public enum Position
	{
		kUnknown = 0,
		kTeam1,
		kTeam2,
		kTeam3,
		kPvpTeam,		/* 성주 진영 사용 */
		kRush,			/* 난입 진영에 사용 */
		kCastle,		/* 성주의 성에서 사용 */
		kMax,
	}
	
	public enum PlunderAttackTeam
	{
		kKnone = -1,
		kMain = 0,
		kSupport,
	}

	/// <summary>
	/// Result of HeroInven.CheckDisplaceTeamMember; None (0) means the member may leave.
	/// </summary>
	public enum TeamModifiedError
	{
		None = 0,
		Error,
		CanNotLeaderDisplaceTeam,
	}
}
