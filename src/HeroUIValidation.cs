using UnityEngine;

/// <summary>
/// The checks made before a battle starts: that the team to play has a hero, and that the user
/// can pay for the runs.
/// </summary>
public class HeroUIValidation : MonoBehaviour
{
    public static HeroUIValidation Instance = null;

    public enum Type
    {
        kStartAdv,
        kStartPvpTeam,
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    private static bool HasHero(int[] party)
    {
        return party != null && System.Array.Exists(party, uid => uid > 0);
    }

    /// <summary>
    /// The adventure party chosen for the run.
    /// </summary>
    public bool CheckTeamMemeber()
    {
        return HasHero(HeroInven.Instance.HeroInvenData.SelectPartyMembers);
    }

    public bool CheckTeamMemeberPvp(Type type)
    {
        return HasHero(HeroInven.Instance.HeroInvenData.teamBattle_party);
    }

    /// <summary>
    /// An adventure run costs one play point, so count runs need count points.
    /// </summary>
    public bool CheckPayment(Type type, int count)
    {
        return UserInfo.Instance.UserInfoData.play_point >= count;
    }
}
