using System.Collections;
using UnityEngine;

/// <summary>
/// 큰UI 열기전 코인 사용후 열기까지 코인,젬 흡수효과 사용위한 참조
/// </summary>
public class AnimationEvent2 : MonoBehaviour 
{
	/// <summary>
	/// CommonGetItemUI,Shop 공용 
	/// </summary>
	public UISprite			_productItemImage;
    public UIAtlas          _shopAtlas1;
    public UIAtlas          _shopAtlas2;

    /// <summary>
    /// 계정 competence 확인UI 를 위한 것
    /// </summary>
    public UILabel _label_Account_Level_Before;
    public UILabel _label_Account_Level_After;
    public UISprite _sprite_Bg;

    /// <summary>
    /// 도전과제를 위한 것 
    /// </summary>
    public Animation _achieveUnlockAnimation;

    public  bool _isGoTownLobby = false;
	
	/// <summary>
	/// CommonUI_Rotate_* 사용되는 UI 참조
	/// </summary>
	[HeaderAttribute("CommonUI Stage3")]
	public UISprite sprite_btnAgain;
	public UISprite sprite_btnLeftOK;
	public UISprite sprite_btnCenterOK;

    /// <summary>
    /// Clears the pending lobby move each time the object is re-enabled, but only on objects with
    /// an achievement animation.
    /// </summary>
    void OnEnable()
    {
        if (_achieveUnlockAnimation != null)
            _isGoTownLobby = false;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void PlaySound ( string clipName )
    {
        SoundManager.Instance.PlaySound( clipName ); 
    }

	/// <summary>
	/// CommonGetItemUI 전용으로 인해 prefab 에 추가 된 effect 폴더에 소속된것만 되구 추후수정 하여되면 acc,Shop 에도 적용되도록
	/// </summary>
	/// <param name="id"></param>
	public void AddAttachEffect( EffectID id )
	{
		// Missing effect info makes this a no-op. The sound still plays when the prefab cannot be
		// loaded.
		EffectInfo info = EffectInfoTable.GetPropertyFromEffectID(id);
		if (info != null)
		{
			if (string.IsNullOrEmpty(info.EffectSound) == false)
			{
				SoundManager.Instance.PlaySound(info.EffectSound);
			}
			
			GameObject resource = ResourceManager.Instance.RetrieveObject<GameObject>(info.PrefabPath);
			if (resource != null)
			{

				GameObject effect = null;
				// With a bone, attach parents the effect under the bone. Otherwise the effect goes
				// under this object's parent at the bone's world position and rotation. Without a
				// bone, it always goes under this object's parent: the attach case at this object's
				// local position, the non-attach case at its world position.
				GameObject bone = SystemUtil.FindChild(transform, info.Bone);
				Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
				if (bone != null)
				{
					if (info.attach)
						effect = NGUITools.AddChild(bone, resource);
					else
					{
						effect = Instantiate(resource) as GameObject;
						position = bone.transform.position;
					}
				}
				else
				{
					effect = Instantiate(resource) as GameObject;
					if (info.attach)
					{
						effect.transform.parent = this.transform.parent;
						position = this.gameObject.transform.localPosition;
						effect.transform.localPosition = position;
					}
					else
					{
						position = this.gameObject.transform.position;
					}
				}
				
				// Attached effects keep the placement given by AddChild or set at the reparenting; only
				// free effects are moved here.
				if (effect != null && !info.attach)
				{
					effect.transform.parent = this.transform.parent;
					effect.transform.position = position;
					if (bone != null)
						effect.transform.eulerAngles = bone.transform.eulerAngles;
				}
			}
		}
	}

	/// <summary>
	/// PickupItemUI UI 꺼주부분 참조 함수
	/// </summary>
	public void EndEffect()
	{
        // The background is turned off together with this object.
        if (_sprite_Bg != null)
            _sprite_Bg.gameObject.SetActive(false);

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shop 구매시 CommonGetItemUI 에서 아이템 이미지 참조하부분
	/// </summary>
    public void SetProductItemImage()
    {
        if (_productItemImage != null)
        {
            // Always switches to the second shop atlas before the sprite is set.
            _productItemImage.atlas = _shopAtlas2;
            _productItemImage.spriteName = ShopUI.Instance._activeProductData.Item_Icon;

            // In the gold shop, products with an ID below 3004 take their icon from entry 17 of
            // the slot data list instead.
            if (ShopUI.Instance.State == ShopUI.LocalState.kGold && ShopUI.Instance._activeProductData.ID < 3004)
                _productItemImage.spriteName = ShopUI.Instance._slotAosDataList[17].Item_Icon;
        }
    }

    public void SetAccountLevelImage()
    {
        // Shows the background, then fills the icon and the before and after levels. Each
        // reference is optional.
        if (_sprite_Bg != null)
            _sprite_Bg.gameObject.SetActive(true);

        if (_productItemImage != null)
        {
            _productItemImage.spriteName = UserInfo.Instance.getAccountLevelIconName();
        }

        if (_label_Account_Level_Before != null)
        {
            _label_Account_Level_Before.text = AccountUI.Instance._advBeforeLevel.ToString();
        }

        if (_label_Account_Level_After != null)
        {
            _label_Account_Level_After.text = AccountUI.Instance._advAfterLevel.ToString();
        }
    }

	/// <summary>
	/// pvp 의 경우 prcLockOpen 이 실행되고  MessageBox 에서 강제로  결국tutorial 다시 playing bool 값이 true가 되어 튜토리얼이 진행이 안됨 
	/// </summary>
	public void PrcLockOpen()
	{
		// Both lock flags are cleared first, even when no tutorial starts.
		if (MessageBoxUI.Instance != null)
		{
			MessageBoxUI.Instance._isLockAniPlayPvp = false;
			MessageBoxUI.Instance._isLockAniPlayTown = false;
		}			

		if (TutorialUI.Instance != null)
		{

			// Starts a tutorial only if one is due and none is playing. PvP mode is checked before
			// the castle lobby, and at most one tutorial starts.
			if (TutorialUI.Instance.IsTutorial() && !TutorialUI.Instance.IsPlaying)
			{
                if (PvpModeUI.Instance.gameObject.activeInHierarchy)
                {
                    TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kPvpModeUI, this.gameObject);
                    return;
                }

                if (CastleLobbyUI.Instance.gameObject.activeInHierarchy)
                {
                    TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kCastleLobbyUI, this.gameObject);
                    return;
                }
			}
		}		
	}

    /// <summary>
    /// 도전과제를 위한 것 
    /// </summary>
    public void HideAchiveUnlock()
    {
        gameObject.SetActive(false);

        // WaitMoveToTownLobby is called only after MoveToTownLobby has set the flag.
        if (_isGoTownLobby)
            WaitMoveToTownLobby();
    }

    public void CloseAchieveUnlock()
    {
        if (_achieveUnlockAnimation != null)
        {
            // Plays only the first clip; the loop exits after one pass. An animation with no clips
            // plays nothing.
            foreach (AnimationState animation in _achieveUnlockAnimation)
            {
                _achieveUnlockAnimation.Play(animation.clip.name);
                break;
            }
        }
    }

    public void MoveToTownLobby()
    {
        // The flag is set before the closing animation starts, so HideAchiveUnlock sees it.
        _isGoTownLobby = true;
        CloseAchieveUnlock();
    }
    
    private void WaitMoveToTownLobby()
    {
    }

    /// <summary>
    /// PvpTeamBattleUI FadingState 를 위함 
    /// </summary>
    public void PvpTeamBattleUI_ShowPotionList()
    {
        if (PvpTeamBattleUI.Instance != null)
        {
            PvpTeamBattleUI.Instance.ShowBuffToolTip();
        }
    }

    public void PvpTeamBattleUI_HidePotionList()
    {
        if (PvpTeamBattleUI.Instance != null)
        {
            PvpTeamBattleUI.Instance.HideBuffToolTip();
        }
    }


    /// <summary>
    /// ADV area open ani 를 위함 
    /// </summary>
    public void HideAreaOpenAni()
    {
        gameObject.SetActive(false);
        AreaOpenUI.Instance.Hide();
    }

    public void PrcAreaOpenAni()
    {
        // Stopping before starting keeps only one area-open sequence running.
        StopCoroutine("PlayAniAreaOpen");
        StartCoroutine("PlayAniAreaOpen");
    }

    IEnumerator PlayAniAreaOpen()
    {
        // 지역이 오픈되는 stage인 경우
        if (QuestManager.Instance.AdvStageData != null && QuestManager.Instance.AdvStageData.NextOpenType != (int)AreaOpenUI.OpenStageType.kNone)
        {
            // Only the region-open and area-boss-unlock types show AreaOpenUI. Other types that
            // are not kNone skip the switch and only wait.
            switch (QuestManager.Instance.AdvStageData.NextOpenType)
            {
                case (int)AreaOpenUI.OpenStageType.kRegionOpen:
                    AreaOpenUI.Instance.Show(QuestManager.Instance.AdvStageData.NextStage, (int)AreaOpenUI.OpenStageType.kRegionOpen);
					break;
				case (int)AreaOpenUI.OpenStageType.kAreaBossUnLock:
					AreaOpenUI.Instance.Show(QuestManager.Instance.AdvStageData.NextStage, (int)AreaOpenUI.OpenStageType.kAreaBossUnLock);
					break;
            }

            // Polls every 0.1 s until AdvQuestUI's area-open animation stops.
            while (AdvQuestUI.Instance._areaOpenUIAnimation.isPlaying)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    /// <summary>
    /// 코스튬 이용시 참조하여 camera 를 끄자
    /// </summary>
    public void CostumeUICameraOn()
    {
        // CostumeUI is checked first. The picture book camera is switched on only when CostumeUI
        // is not active.
        if (CostumeUI.Instance != null && CostumeUI.Instance.gameObject.activeSelf)
        {
            if (CostumeListUI.Instance != null && CostumeListUI.Instance.draggableCamera != null)
            {
                CostumeListUI.Instance.draggableCamera.gameObject.SetActive(true);
            }
        }
        else if (PictureBookUI.Instance != null && PictureBookUI.Instance.gameObject.activeSelf)
        {
            if (PictureBookUI.Instance._draggableCamera != null)
            {
                PictureBookUI.Instance._draggableCamera.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Same precedence as CostumeUICameraOn, with the cameras switched off.
    /// </summary>
    public void CostumeUICameraOff()
    {
        if (CostumeUI.Instance != null && CostumeUI.Instance.gameObject.activeSelf)
        {
            if (CostumeListUI.Instance != null && CostumeListUI.Instance.draggableCamera != null)
            {
                CostumeListUI.Instance.draggableCamera.gameObject.SetActive(false);
            }
        }
        else if (PictureBookUI.Instance != null && PictureBookUI.Instance.gameObject.activeSelf)
        {
            if ( PictureBookUI.Instance._draggableCamera != null)
            {
                PictureBookUI.Instance._draggableCamera.gameObject.SetActive(false);
            }
        }
    }
    

    /// <summary>
    /// 뽑기 중 버튼 보여주기.
    /// </summary>
    public void AppearGetItem()
    {
        // Each assigned button is made fully opaque; unassigned ones are skipped.
        if (sprite_btnAgain != null)
        {
            sprite_btnAgain.alpha = 1.0f;
        }
        if (sprite_btnCenterOK != null)
        {
            sprite_btnCenterOK.alpha = 1.0f;
        }
        if (sprite_btnLeftOK != null)
        {
            sprite_btnLeftOK.alpha = 1.0f;
        }
    }
}
