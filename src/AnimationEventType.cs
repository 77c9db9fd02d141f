/// <summary>
/// Argument of the clips' SetAnimationEvent events.
/// </summary>
public enum AnimationEventType
{
    kAttack,
}
