/*
 * A one-frame step: on its first Update the character switches straight to the show state.
 */
using UnityEngine;

public class CharacterNextPositionState : CharacterState
{
	public CharacterNextPositionState()
	{
	}

	public override void Awake()
	{
		base.Awake();
		StateType = CharacterStateType.eNextPosition;
	}

	private void Update()
	{
		CharacterObj.ChangeState(CharacterStateType.eShow);
	}

	public override void Execute()
	{
		base.Execute();

	}
}
