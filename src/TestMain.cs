using UnityEngine;

/// <summary>
/// Main of the skill test scene: the test hero is made at its position, and it tells whether the
/// player is steering by hand (a mouse button held) as Main does in the game.
/// </summary>
public class TestMain : MonoBehaviour
{
    public static TestMain Instance = null;

    public bool onLeftButtonDown = false;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        BattleManager.Instance.StartBattle(BattleTypeEnum.kSkillTest);
        PlayerManager.Instance.CreateTestPlayerParty();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            onLeftButtonDown = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            onLeftButtonDown = false;
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
