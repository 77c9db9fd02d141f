/*
 * Acts as a pickup trigger that applies a skill table row to the Character entering it. On contact
 * it looks up the row for _buffID and walks its first UseOptionCount options. A buff option is
 * added to the character, the PvP arena rank entry with the same UID is updated and the server is
 * told. A heal option heals the character. Either kind queues destruction of the pickup.
 */
using UnityEngine;

public class BuffObject : MonoBehaviour {

    public GameObject _target;
    public int _buffID;
    private BoxCollider _boxCollider;
    private float _radius = 1.0f;

    void Awake() {
        // _radius takes the box collider's x size when a BoxCollider exists, and otherwise stays
        // 1.0.
        _boxCollider = gameObject.GetComponent<BoxCollider>();

        if ( _boxCollider != null ) {
            _radius = _boxCollider.size.x;
        }
    }

    /// <summary>
    /// Must be called before contact, because OnTriggerEnter reads _buffID as the
    /// SkillInfoTableData key.
    /// </summary>
    public void SetBuffID( int buff_table_id ) {
        _buffID = buff_table_id;
    }

    void OnTriggerEnter( Collider other ) {
        int id = _buffID;
        SkillInfoTableData skillInfo = Table<SkillInfoTableData>.GetProperty( id );

        if ( skillInfo != null ) {
            Character character = other.GetComponent<Character>();
            if ( character != null ) {
                // Unity defers Destroy to the end of the frame, so later options in the same row
                // are still applied during this call.
                for ( int j = 0; j < skillInfo.UseOptionCount; j++ ) {
                    if ( skillInfo.OptionList[j].option_Kind == SkillOptionKind.kBuff ) {
                        character.AddBuff( skillInfo, skillInfo.OptionList[j], null );

                        // The player's own entry is checked first; otherwise every rank list entry
                        // whose UID matches is marked.
                        if (PvpArenaBattleUI.Instance._arenaBattleRankListPlayer._userUID == character._pvpUID)
                        {
                            PvpArenaBattleUI.Instance._arenaBattleRankListPlayer.SetBuffCharacter(character);
                        }
                        else
                        {
                            for (int i = 0; i < PvpArenaBattleUI.Instance._arenaBattleRankList.Length; i++)
                            {
                                if (PvpArenaBattleUI.Instance._arenaBattleRankList[i]._userUID == character._pvpUID)
                                {
                                    PvpArenaBattleUI.Instance._arenaBattleRankList[i].SetBuffCharacter(character);
                                }
                            }
                        }
                         
                        PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_GetBuff(character._pvpUID);
                        Destroy( gameObject );
                    }
                    else if ( skillInfo.OptionList[j].option_Kind == SkillOptionKind.kHeal ) {
                        character.Heal( skillInfo, skillInfo.OptionList[j], null, true );
                        Destroy( gameObject );
                    }
                }
            }
        }
    }
}
