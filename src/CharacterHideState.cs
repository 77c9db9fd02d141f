/*
 * Hides a character. Execute stops its coroutines, clears its target, hides its HP bar and removes
 * its damage-over-time components; Update then deactivates the character's GameObject.
 */
using UnityEngine;

public class CharacterHideState : CharacterState
{
	public CharacterHideState()
	{
	}

    public virtual void Awake()
    {
        base.Awake();
        StateType = CharacterStateType.eHide;
    }

    private void Update()
    {
        CharacterObj.gameObject.SetActive(false);
    }

    public override void Execute()
    {
        base.Execute();

        if(CharacterObj != null)
        {
            CharacterObj.StopAllCoroutines();
            CharacterObj._target = null;

            if(CharacterObj._barUI != null)
            {
                CharacterObj._barUI.gameObject.SetActive(false);
            }

            DotDamage[] dot = CharacterObj.GetComponents<DotDamage>();
            for (int i = 0; i < dot.Length; ++i)
            {
                Destroy(dot[i]);
            }
        }
    }
}
