/*
 * Scene-surviving singleton: a second copy destroys itself in Awake. Start applies the saved
 * quality level and frame rate. The other methods are entry points for other objects, such as
 * exiting the game from LoginMain's exit box, tutorial prompts and repeated error logging.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Main : MonoBehaviour
{

    //싱글턴
    public static Main Instance = null;

    private int _playCharacterIndex;

    public int currentPos = 1;

    public UIRoot _uiRoot;
    public UICamera _uiCamera;

    private Character MeshUICharacterObj;
    public Character _targetCharacter;

    public bool onLeftButtonDown = false;
    private bool onRightButtonDown = false;
    private bool onFirstDownCheck = false;

    private float _curTime;
    private float _updateAnimationTime;

    public string responePosition;
    public string loadMapName;

    public float _mouseUpStartTime = 0;

    public GameObject uiRootNGUI;
    public GameObject uiRootMsg;
    public GameObject LoginLoadingObj;
    public GameObject LoginObj;
    public UIAtlas LoginAtlas;
    public UIAtlas PrologueAtlas;
    public Font loginFont;
    static float positionMargin = 2.5f;

    void Awake()
    {
        onLeftButtonDown = false;

        if (Instance == null)
        {
            Instance = this;
            // The first instance survives scene loads, which lets LoginMain's exit box and other
            // scenes keep calling it through Instance.
            DontDestroyOnLoad(gameObject);
            Time.timeScale = 1.0f;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Only the registered instance clears Instance, so destroying a duplicate leaves the live
        // one in place.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    bool _bDownloadOK = false;

    void Start()
    {
        _updateAnimationTime = Time.timeSinceLevelLoad;
        SystemUtil.DeleteSavedPlayerData();

        int qualityLevel = PlayerPrefs.GetInt("Quality", 1);

        QualitySettings.SetQualityLevel(qualityLevel);

        // Saved rates below 25 are raised to 25 and saved back, so 20 becomes 25. vSyncCount must
        // be 0 because Unity ignores targetFrameRate while vSync is on.
        int targetFPS = PlayerPrefs.GetInt("TargetFPS", 25);

        if (targetFPS < 25) //최소 25프레임
        {
            targetFPS = 25;
            PlayerPrefs.SetInt("TargetFPS", 25);
        }

        QualitySettings.vSyncCount = 0;

        Application.targetFrameRate = targetFPS;        
    }


    void Update()
    {
        onFirstDownCheck = false;
        _curTime += Time.deltaTime;
    }

    void LateUpdate()
    {
        // Releasing any of mouse buttons 0, 1 or 2 clears onLeftButtonDown.
        if (Input.GetMouseButtonUp(0))
        {
            onLeftButtonDown = false;
        }

        if(Input.GetMouseButtonUp(1))
        {
            onLeftButtonDown = false;
        }
        if(Input.GetMouseButtonUp(2))
        {
            onLeftButtonDown = false;
        }
    }

    public void ShowLobby()
    {
        AdvQuestUI.Instance.ShowAllHide();
    }

    public void GameServerConfirmOK()
    {
    }
    public void OnExitGame()
    {
		// When a MakeNicknameUI exists the app quits directly. Otherwise StoveGameListener shows
		// its exit popup, and if neither exists nothing happens.
		if(MakeNicknameUI.Instance != null)
		{
            Application.Quit();
        }
        else
        {
			if(StoveGameListener.Instance != null)
			{
				StoveGameListener.Instance.ShowExitPopup();
			}
		}
    }

    public Character GetPlayer()
    {
        return PlayerManager.Instance.GetPlayCharacter();
    }

    public void AddLogError(string str)
    {
        StartCoroutine("ErrorLog", str);
    }

    IEnumerator ErrorLog(string err)
    {
        // Logs the same string every 0.5 s until the coroutine is stopped or the object is
        // destroyed. Each AddLogError call starts another loop.
        while (true)
        {
            Debug.LogError(err);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void Tutorial_Start()
    {
        TutorialUI.Instance.Tutorial_Start();
        _isTutorialSecondBoxShow = false;
    }

    public void Tutorial_Skip()
    {
        TutorialUI.Instance.Tutorial_Skip();
        _isTutorialSecondBoxShow = false;
    }

    public bool _isTutorialSecondBoxShow = false;

    void OnTutorialSkipSecondQuestion()
    {
        StopCoroutine(ShowTutorialSecondMessageBox());
        StartCoroutine(ShowTutorialSecondMessageBox());
    }

    IEnumerator ShowTutorialSecondMessageBox()
    {
        // Waits for the next FixedUpdate before setting the flag and passing the question on to
        // TutorialUI.
        yield return new WaitForFixedUpdate();  //한프레임 쉬고.


        _isTutorialSecondBoxShow = true;
        TutorialUI.Instance.OnTutorialSkipSecondQuestion();
    }
}
