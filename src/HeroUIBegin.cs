using UnityEngine;

/// <summary>
/// Holds a reference to the begin state for the inspector.
/// </summary>
public class HeroUIBegin : MonoBehaviour
{
    public HeroUIStateBegin _state;//HeroUIStateBegin.

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
    
    }
}
