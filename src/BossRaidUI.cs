/*
 * Singleton holder for the boss-raid row of the dungeon-mode table; BossRaidReadyUI takes the
 * scene to load from it, and the object starts hidden.
 */
using UnityEngine;

public class BossRaidUI : MonoBehaviour {

    //static
    public static BossRaidUI Instance;
    
    public DungeonModeTableData _nowDungeonTableData;
    
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            gameObject.SetActive(false);
        }

        _nowDungeonTableData = Table<DungeonModeTableData>.GetProperty(1001);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
