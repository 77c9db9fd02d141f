/*
 * Keeps one live battle manager that records the current battle type. StartBattle stores the type,
 * resets MonsterDirectionEffect.ShowCount and copies the leader hero's leader skill into
 * CharacterManager. IsPause asks the manager of the current mode whether play is paused. EndBattle
 * resets the type to none and may vibrate the device.
 */
using UnityEngine;

public class BattleManager : MonoBehaviour {

    public static BattleManager Instance;

    private BattleTypeEnum _battleType;

    /// <summary>
    /// The first instance registers itself; any later one destroys its whole GameObject, not just
    /// this component.
    /// </summary>
    void Awake() {
        if ( Instance == null )
            Instance = this;
        else {
            Destroy( gameObject );
        }
    }

    void OnDestroy() {
        // Clears the static only when this object is the registered one, so destroying a duplicate
        // leaves the live instance in place.
        if ( Instance == this )
            Instance = null;
    }

    public void StartBattle( BattleTypeEnum battleType ) {
        _battleType = battleType;

        MonsterDirectionEffect.ShowCount = 0;

        // 퀘스트 시작 전 리더스킬을 가져온다
        if ( HeroInven.Instance != null && CharacterManager.Instance != null ) {
            // If either singleton or the leader hero is missing, leaderSkill keeps whatever value
            // it already had.
            var leaderHero = HeroInven.Instance.GetLeaderHero();
            if ( leaderHero != null ) {
                CharacterManager.Instance.leaderSkill = Table<SkillInfoTableData>.GetProperty( leaderHero.tableData.LeaderSkillID );
            }
        }
    }

    public bool IsPause()
    {
        // kAdvQuest, kSkillTest and kChallengeTower share QuestManager's pause flag; any type not
        // listed, including kBattleTypeNone, returns false.
        if (Instance.GetCurrentBattleType() == global::BattleTypeEnum.kAdvQuest || Instance.GetCurrentBattleType() == global::BattleTypeEnum.kSkillTest || Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            if (QuestManager.Instance.IsPause)
            {
                return true;
            }
        }
        else if (Instance.GetCurrentBattleType() == global::BattleTypeEnum.kTownBattle)
        {
            if (TownBattleManager.Instance.State == global::TownBattleState.kPause)
            {
                return true;
            }
        }
        else if (Instance.GetCurrentBattleType() == global::BattleTypeEnum.kBossRaid)
            if (BossRaidManager.Instance.IsPause)
            {
                return true;
            }
        return false;
    }

    public void EndBattle() {
        _battleType = BattleTypeEnum.kBattleTypeNone;

        // The key defaults to 0 when it is absent, so vibration happens only after the setting has
        // been stored as exactly 1.
        int AlertEndBattle = PlayerPrefs.GetInt("AlertEndBattle", 0);

        if (AlertEndBattle == 1)
        {
            Handheld.Vibrate();
        }
    }

    public BattleTypeEnum GetCurrentBattleType() {
        return _battleType;
    }
}
