using UnityEngine;

/// <summary>
/// Base of the character states. Character.Awake adds one component per state and ChangeState
/// stops the current one and executes the next. Only the executing state is enabled, so a
/// state's Update runs only while it is the character's current state.
/// </summary>
public class CharacterState : MonoBehaviour
{
    public Character CharacterObj;
    public CharacterStateType StateType;

    public virtual void Awake()
    {
        CharacterObj = GetComponent<Character>();
        enabled = false;
    }

    public virtual void Execute()
    {
        enabled = true;
    }

    public virtual void StateStop()
    {
        enabled = false;
    }
}
