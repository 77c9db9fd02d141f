/*
 * Staggers a character. Execute stops its movement and plays the damage animation unless damage or
 * stun is already playing; Update is empty, so this state never moves on by itself.
 */
using UnityEngine;

public class CharacterKnockBackState : CharacterState
{
	public CharacterKnockBackState()
	{
	}

    public virtual void Awake()
    {
        base.Awake();

        StateType = CharacterStateType.eKnockBack;
    }

    private void Update()
    {
    }

    public override void Execute()
    {
        base.Execute();

        if(CharacterObj != null)
        {
            CharacterObj.MoveStop();
            if(CharacterObj.IsPlayAnimation("damage") == false && CharacterObj.IsPlayAnimation("stun") == false)
            {
                CharacterObj.PlayAnimation("damage");
            }
        }
    }
}
