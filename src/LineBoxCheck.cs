using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The box of a line skill: a rectangle Width wide and Length long in front of the attacker.
/// Every character of the side the skill applies to inside it is hit once, up to
/// ApplyTargetCount, and the box object is removed.
/// </summary>
public class LineBoxCheck : MonoBehaviour
{
    public void BoxCheck(Character attacker, SkillInfoTableData skill, int hitCount)
    {
        Vector3 origin = attacker.transform.position;
        Vector3 forward = attacker.transform.forward;
        transform.position = origin;
        transform.forward = forward;

        int targetCount = 0;
        List<Character> characters = CharacterManager.Instance.GetCharacters();
        for (int i = 0; i < characters.Count && targetCount < skill.ApplyTargetCount; i++)
        {
            Character character = characters[i];
            if (character == null || !character.IsActive() || character._isPortal || character.IsDead)
            {
                continue;
            }
            if (skill.ApplyTarget == SkillApplyTarget.kAlly ? character._isEnemy != attacker._isEnemy
                                                            : character._isEnemy == attacker._isEnemy)
            {
                continue;
            }

            // Distance along the attacker's facing and to either side of it, on the ground.
            Vector3 d = character.transform.position - origin;
            float along = d.x * forward.x + d.z * forward.z;
            float side = Mathf.Abs(d.x * forward.z - d.z * forward.x);
            if (along >= -character._radius && along <= skill.Length + character._radius
                && side <= skill.Width / 2f + character._radius)
            {
                character.Damage(attacker, 0, skill, hitCount);
                targetCount++;
            }
        }
        Destroy(gameObject);
    }
}
