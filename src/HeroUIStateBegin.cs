/// <summary>
/// The first state of the hero screens, before any hero content is chosen.
/// </summary>
public class HeroUIStateBegin : HeroUIStateBase
{
}
