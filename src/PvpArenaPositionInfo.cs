using UnityEngine;

/// <summary>
/// The arena map's start zones; a player starts, and restarts, at the zone the server gives it.
/// </summary>
public class PvpArenaPositionInfo : MonoBehaviour
{
    public static PvpArenaPositionInfo Instance = null;

    public GameObject[] StartPosition;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
