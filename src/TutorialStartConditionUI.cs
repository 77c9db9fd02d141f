/*
 * Starts the tutorial tied to _startUI when this object is enabled, if a tutorial is active and
 * not playing, but never for kQuestResultPanel.
 */
using UnityEngine;

public class TutorialStartConditionUI : MonoBehaviour {

    public TutorialUI.StartUIEnum _startUI;

    void OnEnable() {
        if (TutorialUI.Instance != null &&
            TutorialUI.Instance.IsTutorial() &&
            !TutorialUI.Instance.IsPlaying) {
            if (_startUI == TutorialUI.StartUIEnum.kQuestResultPanel) {
                return;
            }
            TutorialUI.Instance.Play(_startUI, this.gameObject);
        }
    }
}
