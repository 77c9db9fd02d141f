/*
 * Singleton panel that starts hidden. Show opens it only while GuildBattleUI exists and is in the
 * battle state; otherwise it stays as it was.
 */
using UnityEngine;

public class GuildUISub : MonoBehaviour
{
    public static GuildUISub Instance;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void Show()
    {
        if (GuildBattleUI.Instance != null && GuildBattleUI.Instance._state == GuildBattleState.kBattle)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
