/*
 * Fills one ranking row from a Rank_Info: rank and score with localized suffixes, the nickname,
 * and an icon chosen by the current TopInfoUI state. The stored Rank_Info is used later by
 * OnVisitClick to ask SomeoneUI for that user's heroes. SetDraggableCamera links the row's
 * UIDragCamera to the given UIDraggableCamera.
 */
using UnityEngine;

public class RankSlotUI : MonoBehaviour
{
    private UIDragCamera _dragCamera;

    public UILabel _label_Rank;
    public UILabel _label_NickName;
    public UILabel _label_Score;
    public UILabel _label_Visit;
    public UISprite _image_accountLevel;
    public UISprite _sprite_Rank1;
    public UISprite _sprite_Rank2;
    public UISprite _sprite_Rank3;

    public GameObject _button_Visit;

    /// <summary>
    /// Kept from the last non-null SetPvpTeamRankSlot call; a null argument leaves the row and this
    /// field untouched.
    /// </summary>
    private Rank_Info _rankInfo;

    // Use this for initialization
    void Awake()
    {
        _dragCamera = this.gameObject.GetComponent<UIDragCamera>();
    }

    private void Start()
    {
        if(_label_Visit != null)
        {
            _label_Visit.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_FriendVisit");
        }
    }

    public void SetDraggableCamera(UIDraggableCamera draggableCamera)
    {
        _dragCamera.draggableCamera = draggableCamera;
    }

    public void SetPvpTeamRankSlot(Rank_Info rankInfo)
    {
        if (rankInfo != null)
        {
            _rankInfo = rankInfo;

            // 1. 랭크
            _label_Rank.text = string.Format("{0}{1}", rankInfo.rank, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"));
            // 2. 닉네임
            _label_NickName.text = string.Format( "{0}", rankInfo.nickname);
            // 3. 포인트
            _label_Score.text = string.Format("{0}{1}", rankInfo.point, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Score"));
            // 4. 등급
            PvPGradeTableData pvp_grade_info = Table<PvPGradeTableData>.GetProperty(rankInfo.grade);
            // Icon choice by top bar state. Town battle lobby and castle battle ready use the
            // grade row's PlunderIcon. Team battle and arena show a trophy only for ranks 1 to 3
            // and hide the icon otherwise. Any other state uses the account level icon, where
            // level 5 reads DataList[4]; level 0 or below leaves the icon unchanged.
            if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kTownBattleLobby)
            {
                _image_accountLevel.spriteName = pvp_grade_info.PlunderIcon;
            }
            else if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kPvpTeam)
            {
                if (rankInfo.rank < 4)
                {
                    _image_accountLevel.gameObject.SetActive(true);
                    switch (rankInfo.rank)
                    {
                        case 1: _image_accountLevel.spriteName = "trophy_1st"; break;
                        case 2: _image_accountLevel.spriteName = "trophy_2st"; break;
                        case 3: _image_accountLevel.spriteName = "trophy_3st"; break;
                    }
                }
                else
                    _image_accountLevel.gameObject.SetActive(false);
            }
            else if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kPvpArena)
            {
                if (rankInfo.rank < 4)
                {
                    _image_accountLevel.gameObject.SetActive(true);
                    switch (rankInfo.rank)
                    {
                        case 1: _image_accountLevel.spriteName = "trophy_1st"; break;
                        case 2: _image_accountLevel.spriteName = "trophy_2st"; break;
                        case 3: _image_accountLevel.spriteName = "trophy_3st"; break;
                    }
                }
                else
                {
                    _image_accountLevel.gameObject.SetActive(false);
                }
            }
            else if(TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleBattleReadyUI)
            {
                _image_accountLevel.spriteName = pvp_grade_info.PlunderIcon;
            }
            else if(rankInfo.level > 0)
            {
                _image_accountLevel.spriteName = Table<AccountLevelTableData>.DataList[rankInfo.level - 1].LevelIcon;
            }
        }
    }

    public void OnVisitClick()
    {
         // Visiting needs a stored row with both a non-empty user ID and a nickname; otherwise the
         // click does nothing.
         if (SomeoneUI.Instance != null && _rankInfo != null)
         {
             if (!string.IsNullOrEmpty(_rankInfo.user_id))
             {
                 if( !string.IsNullOrEmpty(_rankInfo.nickname))
                        SomeoneUI.Instance.Send_C2S_Someone_Hero(_rankInfo.user_id,_rankInfo.nickname);
             }
         }
    }
}
