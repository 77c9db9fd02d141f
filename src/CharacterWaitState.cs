/// <summary>
/// Waiting: the character stops and idles, takes no target and acts on nothing until it is
/// moved to another state (battle start, SetAllCharacterWaitFree).
/// </summary>
public class CharacterWaitState : CharacterState
{
    public override void Awake()
    {
        base.Awake();
        StateType = CharacterStateType.eWait;
    }

    public override void Execute()
    {
        base.Execute();
        CharacterObj.MoveStop();
    }

    /// <summary>
    /// Idles once the entrance ("appear") is over.
    /// </summary>
    private void Update()
    {
        if (!CharacterObj.IsPlayAnimation("idle") && !CharacterObj.IsPlayAnimation("appear"))
        {
            CharacterObj.PlayAnimation("idle");
        }
    }
}
