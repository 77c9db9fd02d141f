/// <summary>
/// How a monster joins the fight: normally, or by calling the other monster groups of its step
/// when it first takes a target.
/// </summary>
public enum AppearTypeEnum
{
    kNormal,
    kOtherMonsterGroupCall,
}
