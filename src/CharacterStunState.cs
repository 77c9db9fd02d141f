using UnityEngine;

/// <summary>
/// Stunned: the character stands still playing "stun" until the time set by the skill option
/// runs out, then goes back to idle.
/// </summary>
public class CharacterStunState : CharacterState
{
    private float _stunTime;

    public override void Awake()
    {
        base.Awake();
        StateType = CharacterStateType.eStun;
    }

    public override void Execute()
    {
        base.Execute();
        CharacterObj.MoveStop();
        CharacterObj.PlayAnimation("stun");
    }

    /// <summary>
    /// The duration is the option note in hundredths of a second, as buff durations are; the
    /// state effect shows for as long (frames at 30 fps).
    /// </summary>
    public void SetStunDurationTime(int duration, EffectID stateEffect)
    {
        _stunTime = duration * 0.01f;
        if (stateEffect != EffectID.kNone)
        {
            CharacterObj.CharacterAddEffectOnTime(stateEffect, true, (int)(_stunTime * 30f));
        }
    }

    private void Update()
    {
        _stunTime -= Time.deltaTime;
        if (_stunTime <= 0f)
        {
            CharacterObj.ChangeState(CharacterStateType.eIdle);
        }
        else if (!CharacterObj.IsPlayAnimation("stun"))
        {
            CharacterObj.PlayAnimation("stun");
        }
    }
}
