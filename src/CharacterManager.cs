using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every character on the battle map (heroes, monsters, portals, town objects): target finding,
/// groups of monsters that fight together, the monsters of the quest's current step, and states
/// set on all of them at once. leaderSkill is the leader hero's skill, which buffs the party.
/// </summary>
public class CharacterManager : MonoBehaviour
{
    public static CharacterManager Instance = null;

    public SkillInfoTableData leaderSkill = null;

    List<Character> _characters = new List<Character>();
    bool _isBroadcasting = false;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void AddCharacter(Character character)
    {
        if (character != null && !_characters.Contains(character))
            _characters.Add(character);
    }

    public void RemoveCharacter(Character character)
    {
        _characters.Remove(character);
    }

    public void RemoveDeadCharacter(Character character)
    {
        if (character.IsDead)
            _characters.Remove(character);
    }

    public void ClearCharacter()
    {
        _characters.Clear();
    }

    public List<Character> GetCharacters()
    {
        _characters.RemoveAll(character => character == null);
        return _characters;
    }

    static bool IsAlive(Character character)
    {
        return character != null && !character.IsDead && character.gameObject.activeSelf;
    }

    /// <summary>Whether other is a living opponent that me may attack (portals and friend heroes are not).</summary>
    static bool IsOpponent(Character me, Character other)
    {
        return other != me && IsAlive(other) && other._isEnemy != me._isEnemy && !other._isPortal && !other._isFriendHero && !other.IsHide();
    }

    /// <summary>In a quest a hero fights only the monsters of the current step.</summary>
    static bool IsInStep(Character me, Character other)
    {
        if (me._isEnemy || QuestManager.Instance == null || BattleManager.Instance == null)
            return true;
        BattleTypeEnum battleType = BattleManager.Instance.GetCurrentBattleType();
        if (battleType != BattleTypeEnum.kAdvQuest && battleType != BattleTypeEnum.kChallengeTower)
            return true;
        return other._step == QuestManager.Instance._currentStep;
    }

    /// <summary>The nearest opponent, or null.</summary>
    public Character GetFindAttackTarget(Character me)
    {
        return GetFindAttackTargetDistance(me, float.MaxValue);
    }

    /// <summary>The nearest opponent within distance, else for a hero the warp zone of a cleared step, or null.</summary>
    public Character GetFindAttackTargetDistance(Character me, float distance)
    {
        Character result = null;
        float nearest = distance;
        foreach (Character other in GetCharacters())
        {
            if (!IsOpponent(me, other) || !IsInStep(me, other))
                continue;
            float d = Vector3.Distance(me.transform.position, other.transform.position);
            if (d <= nearest)
            {
                nearest = d;
                result = other;
            }
        }
        // A hero whose step is cleared heads for the step's warp zone.
        if (result == null && !me._isEnemy && AllDeadCurrentStepMonster())
            result = GetCharacters().Find(other => other._isPortal && other._isEnemy && IsInStep(me, other));
        return result;
    }

    /// <summary>The living characters of a monster group.</summary>
    public List<Character> GetMonsterGroup(int groupID)
    {
        return GetCharacters().FindAll(character => character._groupID == groupID && IsAlive(character));
    }

    public Character GetPvpCharacter(int pvpUID)
    {
        return GetCharacters().Find(character => character._pvpUID == pvpUID);
    }

    /// <summary>A monster's new target becomes the target of the group's monsters that have none.</summary>
    public void TargetBroadcastInGroup(Character who, Character target)
    {
        if (_isBroadcasting || who._groupID < 0)
            return;

        _isBroadcasting = true;
        foreach (Character member in GetMonsterGroup(who._groupID).ToArray())
        {
            if (member != who && member._isEnemy && member._target == null)
                member._target = target;
        }
        _isBroadcasting = false;
    }

    public float GetLeaderSkillOptionPoint(OptionTypeEnum optionType)
    {
        float point = 0f;
        if (leaderSkill != null)
        {
            for (int i = 0; i < leaderSkill.OptionList.Length; i++)
            {
                if (leaderSkill.OptionList[i].option_Type == optionType)
                    point += leaderSkill.OptionList[i].optionNoteList[0];
            }
        }
        return point;
    }

    List<Character> CurrentStepMonsters()
    {
        int step = QuestManager.Instance != null ? QuestManager.Instance._currentStep : 1;
        return GetCharacters().FindAll(character => character._isEnemy && !character._isPortal && character._step == step && IsAlive(character));
    }

    public bool AllDeadCurrentStepMonster()
    {
        return CurrentStepMonsters().Count == 0;
    }

    /// <summary>The step's remaining monsters die with their boss.</summary>
    public void SetCurrentStepMonsterAllDead()
    {
        foreach (Character monster in CurrentStepMonsters())
        {
            monster._hp = 0;
            monster.ChangeState(CharacterStateType.eDead);
        }
    }

    public void SetAllDeadTownPet()
    {
        foreach (Character pet in GetCharacters().FindAll(character => character._isTownPet && IsAlive(character)))
        {
            pet._hp = 0;
            pet.ChangeState(CharacterStateType.eDead);
        }
    }

    /// <summary>Every living character stops where it is and waits.</summary>
    public void SetAllStop()
    {
        foreach (Character character in GetCharacters().FindAll(IsAlive))
        {
            character.MoveStop();
            character.ChangeState(CharacterStateType.eWait);
        }
    }

    public void SetAllCharacterState(CharacterStateType stateType)
    {
        foreach (Character character in GetCharacters().FindAll(IsAlive))
            character.ChangeState(stateType);
    }

    public void SetAllCharacterPrevState()
    {
        foreach (Character character in GetCharacters().FindAll(IsAlive))
            character.ChangePrevState();
    }

    /// <summary>Characters still waiting go back to idle.</summary>
    public void SetAllCharacterWaitFree()
    {
        foreach (Character character in GetCharacters().FindAll(IsAlive))
        {
            if (character.GetStateType() == CharacterStateType.eWait)
                character.ChangeState(CharacterStateType.eIdle);
        }
    }
}
