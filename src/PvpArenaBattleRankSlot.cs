using UnityEngine;

/// <summary>
/// A player's line in the arena's live rank list: place, nickname, kills, the buff it holds, and
/// whether the local player has chosen it as the target (first tap marks, second tap commits).
/// </summary>
public class PvpArenaBattleRankSlot : MonoBehaviour
{
    public UILabel _label_Rank;
    public UILabel _label_NickName;
    public UILabel _label_KillCount;
    public UISprite _sprite_Buff;
    public GameObject _selectedBG;

    public int _userUID = -1;
    public bool IsTarget = false;

    public void SetData(int rank, PAUserHeroInfo info)
    {
        gameObject.SetActive(true);
        _userUID = info.user_uid;
        _label_Rank.text = rank.ToString();
        _label_NickName.text = info.nick_name;
        _label_KillCount.text = info.killCount.ToString();
    }

    public void Clear()
    {
        _userUID = -1;
        IsTarget = false;
        _selectedBG.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the icon of the newest buff the character holds, or none.
    /// </summary>
    public void SetBuffCharacter(Character character)
    {
        Buff buff = character._buffList.FindLast(val => val != null);
        _sprite_Buff.gameObject.SetActive(buff != null);
        if (buff != null)
        {
            _sprite_Buff.spriteName = buff.skillType.option_Icon;
        }
    }
}
