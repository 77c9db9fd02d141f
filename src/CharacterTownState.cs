/// <summary>
/// Town: the character stands in the town idling, outside any battle.
/// </summary>
public class CharacterTownState : CharacterState
{
    public override void Awake()
    {
        base.Awake();
        StateType = CharacterStateType.eTown;
    }

    public override void Execute()
    {
        base.Execute();
        CharacterObj.MoveStop();
        CharacterObj.PlayAnimation("idle");
    }
}
