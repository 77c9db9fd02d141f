/*
 * Runs a character along its navigation path with the run animation and returns to idle when the
 * path ends or the character seems stuck.
 */
using UnityEngine;

public class CharacterMoveState : CharacterState
{
    float updateTime = 0f;
    private float _lastPosSaveTime = 0.0f;
    private Vector3 _lastPos = Vector3.zero;

    public CharacterMoveState()
	{
	}

    public override void Awake()
    {
        base.Awake();
        StateType = CharacterStateType.eMove;
    }

    private void Update()
    {
        // Stuck check: if the position has not changed for over one second of real time, which
        // time scale does not affect, movement stops.
        if (CharacterObj.HasPath() == false || Time.realtimeSinceStartup - _lastPosSaveTime > 1.0f)
        {
            CharacterObj.MoveStop();
            CharacterObj.ChangeState(CharacterStateType.eIdle);
        }
        else
        {
            if (CharacterObj.IsPlayAnimation("run") == false)
            {
                CharacterObj.PlayAnimation("run");
            }

            if (_lastPos != CharacterObj.transform.localPosition)
            {
                _lastPosSaveTime = Time.realtimeSinceStartup;
                _lastPos = CharacterObj.transform.localPosition;
            }
        }
    }

    public override void Execute()
    {
        _lastPosSaveTime = Time.realtimeSinceStartup;
        // Zeroing _lastPos makes the first Update record a fresh position, unless the character
        // stands exactly at the origin.
        _lastPos = Vector3.zero;

        base.Execute();
    }
}
