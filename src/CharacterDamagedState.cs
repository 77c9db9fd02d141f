/*
 * Waits for the damage animation to end and then returns the character to attacking. In skill test
 * battles it switches to wait first and then to attack in the same frame.
 */
using UnityEngine;

public class CharacterDamagedState : CharacterState
{
	public virtual void Awake()
	{
        base.Awake();
		StateType = CharacterStateType.eDamaged;
	}

    #region Update
	private void Update()
	{
        if (!CharacterObj.IsPlayAnimation("damage"))
        {
            if (BattleManager.Instance != null)
            {
                if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
                {
                    CharacterObj.ChangeState(CharacterStateType.eWait);
                }
            }
            CharacterObj.ChangeState(CharacterStateType.eAttack);
        }
    }
	#endregion

	public override void Execute()
	{
		base.Execute();
	}
}
