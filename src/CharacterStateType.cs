/// <summary>
/// The state a Character is in; each has its CharacterState in the character's state table.
/// </summary>
public enum CharacterStateType
{
    eNone,
    eIdle,
    eMove,
    eAttack,
    eSkill,
    eDamaged,
    eKnockBack,
    eMoveBack,
    eStun,
    eDead,
    eHide,
    eShow,
    eNextPosition,
    eWait,
    eTown
}
