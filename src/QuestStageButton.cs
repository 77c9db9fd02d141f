/*
 * Drives one stage button on the quest stage panel. Clicks open the adventure hero UI only while
 * the panel is zoomed out, Show hides the number label for stages beyond the user's progress, and
 * pressing and releasing the reward button shows and hides that stage's clear reward.
 */
using UnityEngine;

public class QuestStageButton : MonoBehaviour {

	public UIButton _button;
	public UILabel _stageNumberLabel;
	public UISprite _stageSprite;
	public int _idx;	// stage 내에서의 순서
	public QuestStagePanel _parentPanel;

	public UISprite _clearSprite;
	public UISprite _curStepSprite;
	public UISprite _closeSprite;
	public GameObject _clearRewardButton;

	public void OnQuestButtonClick() {
		if(HeroUIStateAdv.Instance != null) {
			if(QuestStagePanel.Instance._state == QuestStagePanel.QuestStoryState.kZoomOut) {

				HeroUIManager.Instance.Show(HeroUIConst.ContentType.kAdv);
				HeroUIStateAdv.Instance.OnClickQuestButton(_idx);
			}
		}		
	}

	public void Hide() {
		UIButton button = GetComponent<UIButton>();
		if(button)	button.isEnabled = false;

		gameObject.SetActive(false);
		_stageNumberLabel.gameObject.SetActive(false);
	}

	public void Show() {
		gameObject.SetActive(true);
		_stageNumberLabel.gameObject.SetActive(true);
		// Example: _idx 3 on stage page 2 gives 23; with a clear index of 10020, 23 > 20, so the
		// number label is hidden.
		if((_idx + (QuestStagePanel.Instance.GetStageIdx() * 10)) > UserInfo.Instance.UserInfoData.adv_clear_index - 10000) {
			_stageNumberLabel.gameObject.SetActive(false);
		}
	}

	public void OnClearRewardPress() {
		QuestLobbyUI.Instance._questStagePanel.ShowClearReward(_idx);
	}

	public void OnClearRewardRelease() {
		QuestLobbyUI.Instance._questStagePanel.HideClearReward();
	}
}
