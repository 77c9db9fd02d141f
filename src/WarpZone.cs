/*
 * Acts as a portal Character that registers with CharacterManager on Start and, about every 0.2
 * seconds, advances the quest position once all current-step monsters are dead and the player is
 * within _warpRange. Start warps skip this check.
 */
using UnityEngine;

public class WarpZone : Character
{
    const float _updateTime = 0.2f;

    public float _warpRange;
    public int _monsterTableID = 0;
    public bool _startWarp = false;

    float _updateTimer = 0f;

    void Start()
    {
        ShowObj();

        // 처음 시작하는 타입은 다른 Monster인 타입은 Enemy타입이 됨
        _isEnemy = !_startWarp;

        _isPortal = true;

        if (CharacterManager.Instance != null)
            CharacterManager.Instance.AddCharacter(this);

        _updateTimer = 0f;
    }

    void LateUpdate()
    {
        // Accumulates frame time, so at 60 fps the check runs roughly every 13 frames, once the
        // total passes 0.2 seconds.
        _updateTimer += Time.deltaTime;
        if (_updateTimer <= _updateTime)
            return;

        _updateTimer = 0f;

        // 다음 단계로 넘어 가는 것
        if (_startWarp == false)
        {
            if (CharacterManager.Instance.AllDeadCurrentStepMonster() == true)
            {
                Character playerCharacter = PlayerManager.Instance.GetPlayCharacter();

                if (playerCharacter && QuestManager.Instance && Vector3.Distance(gameObject.transform.position, playerCharacter.transform.position) <= _warpRange)
                {
                    QuestManager.Instance.NextPosition();
                }
            }
        }
    }
}
