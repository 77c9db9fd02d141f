/// <summary>
/// A Character subtype that adds nothing and keeps all inherited behaviour.
/// </summary>
public class PetCharacter : Character
{

}
