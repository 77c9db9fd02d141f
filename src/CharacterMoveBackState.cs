/*
 * Backs a character along its current path without turning. Execute disables agent rotation;
 * FixedUpdate, once no path remains, restores rotation and returns to idle.
 */
using UnityEngine;

public class CharacterMoveBackState : CharacterState
{
    public CharacterMoveBackState()
    {
    }

    public virtual void Awake()
    {
        base.Awake();
        StateType = CharacterStateType.eMoveBack;
    }

    private void FixedUpdate()
    {
        if (CharacterObj)
        {
            if (CharacterObj.HasPath() == false)
            {
                CharacterObj.NavAgent.updateRotation = true;

                CharacterObj.ChangeState(CharacterStateType.eIdle);
            }
        }
    }

    public override void Execute()
    {
        base.Execute();

        CharacterObj.NavAgent.updateRotation = false;
    }
}
