/*
 * Shows a loading screen whose root survives scene changes while the login scene hands over to
 * another scene. LoadSecene activates the screen and starts LoadStart. LoadStart clears resources,
 * waits a frame, tears down the login UI and starts an async load. Update copies the load progress
 * into the bar and label. When the load is done, WaitStart shows 100%, hides the root and loads
 * "LobbyBridge".
 */
using UnityEngine;
using System.Collections;

public class LoginLoadingUI : MonoBehaviour {

    public static string UI_SCENE = "UIScene";

    private static LoginLoadingUI _instance;
    public UISprite _progressBar;
    public UILabel _loadingLabel;

    private AsyncOperation _asyncOperation = null;

    public string _loadSceneName;

    private bool _bLoading = false;

    public UIRoot _root;

    public static LoginLoadingUI Instance {
        get {
            return _instance;
        }
    }

    void OnDestroy() {
        if ( _instance == this ) _instance = null;
    }

    void Awake() {
        // The first instance keeps its UIRoot across loads and starts inactive until LoadSecene is
        // called.
        if ( _instance != null ) {
            GameObject.Destroy( gameObject );
        }
        else {
            _instance = this;
            GameObject.DontDestroyOnLoad( _root.gameObject );
            gameObject.SetActive( false );
        }
    }

    public UIRoot _loginNGUILayer;
    public UIRoot _loginMssageBoxLayer;
    public Font _loginFont;
    private float _startTime = 0.0f;



    public void LoadSecene( string sceneName ) {
        // Coroutines cannot start on an inactive GameObject, so activation has to come before
        // StartCoroutine.
        gameObject.SetActive( true );
        _startTime = Time.realtimeSinceStartup;
        _loadSceneName = sceneName;
        _bLoading = true;

        StartCoroutine( "LoadStart" );
    }

    // Use this for initialization
    void Start() {

    }
    private bool _isLoadedLobby = false;
    // Update is called once per frame
    void Update() {
        // _asyncOperation stays null until LoadStart reaches its last step, so the first frames
        // after LoadSecene update nothing.
        if ( _bLoading && _asyncOperation != null ) {
            if ( !_asyncOperation.isDone ) {
                _progressBar.fillAmount = _asyncOperation.progress;

                // Progress runs from 0 to 1 and is shown as a whole percent, so 0.45 becomes "45".
                _loadingLabel.text = string.Format( InGameSystemMessage.GetPropertyFromLanguage( "_loginLoadinLabel" ), ( ( int )( _asyncOperation.progress * 100.0f ) ).ToString() );
            }
            else {
                _progressBar.fillAmount = 1.0f;
                _loadingLabel.text = string.Format( InGameSystemMessage.GetPropertyFromLanguage( "_loginLoadinLabel" ), 100 );
                StartCoroutine( "WaitStart" );
                // _bLoading is cleared in the same frame, so WaitStart is started only once.
                _bLoading = false;
            }
        }
    }

    private void LoginSceneClear() {
        // Destroys immediately rather than at the end of the frame, so the objects are gone before
        // GC.Collect runs.
        DestroyImmediate( _loginNGUILayer.gameObject );
        DestroyImmediate( _loginMssageBoxLayer );

        _loginNGUILayer = null;
        _loginMssageBoxLayer = null;
        
        UILabel.ClearFont();
        _loginFont = null;
        System.GC.Collect();
    }

    private IEnumerator LoadStart() {
        _progressBar.fillAmount = 0.0f;
        ResourceManager.Instance.ClearRes();
        // Waiting for the end of the frame lets the reset progress bar be drawn before the login
        // layers are torn down.
        yield return new WaitForEndOfFrame();
        LoginSceneClear();

        _asyncOperation = Application.LoadLevelAsync( _loadSceneName );
        _bLoading = true;
    }

    private IEnumerator WaitStart() {
        _loadingLabel.text = string.Format( InGameSystemMessage.GetPropertyFromLanguage( "_loginLoadinLabel" ), 100 );
        _progressBar.fillAmount = 1.0f;
        yield return new WaitForEndOfFrame();

        _asyncOperation = null;

        NGUITools.SetActive( _root.gameObject, false );

        // Loads "LobbyBridge" synchronously once the async load of _loadSceneName has finished.
        Application.LoadLevel( "LobbyBridge" );
    }

    private void Hide() {
        gameObject.SetActive( false );
    }
}
