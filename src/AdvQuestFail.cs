/*
 * Shows the quest-failure result screen as a singleton, then reports the failure through
 * QuestManager and stops every character. Show starts the sequence. The report goes to the
 * challenge-tower path or the adventure-quest path depending on the current battle type.
 */
using UnityEngine;
using System.Collections;

public class AdvQuestFail : MonoBehaviour {

	public static AdvQuestFail Instance;

	public GameObject _uiObj;
	public UILabel label_fail_explain;
	public Animation _ani;

	void Awake()
	{
		// Only the first instance registers. It activates the UI child and hides itself until Show
		// is called.
		if (Instance == null)
		{
			Instance = this;

			_uiObj.SetActive(true);
			gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
		label_fail_explain.text = InGameMessageTable.GetPropertyFromLanguage("AdvQuestFailExplain");
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void Show()
	{
		gameObject.SetActive (true);
		_ani.Play ("appear");

		StartCoroutine ("ResultFailShow");

		if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType () == BattleTypeEnum.kChallengeTower) {
			label_fail_explain.gameObject.SetActive (false);
		} else {
			label_fail_explain.gameObject.SetActive (true);
		}
	}

	IEnumerator ResultFailShow()
	{
		// If the appear animation is still running, this waits a single 0.1 s step and then
		// continues.
		if (_ani.isPlaying) {
			yield return new WaitForSeconds(0.1f);

		}

		if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType () == BattleTypeEnum.kChallengeTower) {
			QuestManager.Instance.SendChallengeFail ();
		} else {
			QuestManager.Instance.SendAdvQuestFail ();
		}


		CharacterManager.Instance.SetAllStop ();
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}
}
