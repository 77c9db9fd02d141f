/*
 * Makes a character appear. Execute reactivates it, shows or creates its HP bar, enables
 * navigation and colliders, resets the hit shader and moves a warping quest back to playing.
 * Update then plays the appear animation for boss monsters and waits for it to end; other
 * characters go idle at once.
 */
using UnityEngine;

public class CharacterShowState : CharacterState
{
    private bool _animationStart = false;

    public CharacterShowState()
    {
    }

    public override void Awake()
    {
        base.Awake();

        StateType = CharacterStateType.eShow;
    }

    private void Update()
    {
        // The first Update starts the appearance and adds the player-change effect for every
        // character; later updates only wait for appear to finish.
        if(_animationStart == false)
        {
            if(CharacterObj._isMonster && CharacterObj._isBoss)
            {
                CharacterObj.PlayAnimation("appear");
            }
            else
            {
                CharacterObj.ChangeState(CharacterStateType.eIdle);
            }

            CharacterObj.CharacterAddEffect(EffectID.kPlayer_Change, false);

            _animationStart = true;
        }
        else
        {
            if (CharacterObj.IsPlayAnimation("appear") == false)
            {
                CharacterObj.ChangeState(CharacterStateType.eIdle);
            }
        }
    }

    public override void Execute()
    {
        base.Execute();

        if(CharacterObj != null)
        {
            _animationStart = false;
            CharacterObj.gameObject.SetActive(true);

            if(CharacterObj._barUI != null)
            {
                CharacterObj._barUI.Show();
            }
            else
            {
                CharacterObj.CreateHpBar();
            }

            CharacterObj.NavAgentEnable(true);
            CharacterObj.ResetHitShader();

            if(QuestManager.Instance)
            {
                if(QuestManager.Instance.GetQuestState() == QuestState.kWarping)
                {
                    QuestManager.Instance.SetQuestState(QuestState.kPlaying);
                }
            }

            CharacterObj.SetColliderEnable(true);
        }
    }
}
