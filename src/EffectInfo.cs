using System.Xml.Serialization;

/// <summary>
/// One row of the effect table: the prefab to spawn for an EffectID, the bone it goes on, whether
/// it is attached to that bone, and the sound played with it.
/// </summary>
public class EffectInfo : BaseProperty
{
    [XmlAttribute("EffectID")]
    public EffectID EffectID = EffectID.kNone;
    [XmlAttribute("PrefabPath")]
    public string PrefabPath = string.Empty;
    [XmlAttribute("Bone")]
    public string Bone = string.Empty;
    [XmlAttribute("Attach")]
    public bool attach;
    [XmlAttribute("EffectSound")]
    public string EffectSound = string.Empty;
}
