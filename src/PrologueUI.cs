/*
 * Plays the prologue from PrologueTableData rows, in ID order, and shows download progress. Show
 * maps each group to its first row ID and starts at ID 1. Play runs the row's action and starts
 * NextPlayWait, which waits NextPlayTime and then moves to the next ID. When an ID has no row,
 * LoopPlay becomes true and playback restarts at ID 1. OnNextButtonClick jumps to the first row of
 * the next group, wrapping to group 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrologueUI : MonoBehaviour {

    public static PrologueUI Instance;
    /// <summary>
    /// Maps a group to the ID of its first row in DataList order. Later rows of the same group are
    /// ignored.
    /// </summary>
    private Dictionary<int, int> _groupStartID = new Dictionary<int, int>();

    public GameObject _downloadPanelObj;

    public UILabel _label_TotalProgress;
    public UILabel _label_CurFileProgress;
    public UISprite _sprite_CurProgress;
    public UILabel _staticLabel_DownloadTip;

    private int _prologue_playIdx = 0;

    public GameObject[] _sceneList;
    private GameObject _curPlayScene;

    public UILabel[] _labels;

    private PrologueTableData _curData = null;
    private int _curID;
    private int _curGrop;
    private bool _loopPlay = false;
    public bool LoopPlay { get { return _loopPlay; } }

    private int _startGroup = 0;
    private int _lastGroup = 0;

    public GameObject _skipButton;

	// Use this for initialization
	void Awake () {
        // Instance is overwritten on every Awake. The object then sits inactive until Show, so
        // Start, and with it the tip text, waits for the first activation.
        Instance = this;
        gameObject.SetActive( false );
	}

    void Start() {
        _staticLabel_DownloadTip.text = InGameSystemMessage.GetPropertyFromLanguage( "_staticLabel_DownloadTip" );
    }

    void Update() {
        if ( _downloadPanelObj.activeInHierarchy ) {
            _label_CurFileProgress.text = string.Format( InGameSystemMessage.GetPropertyFromLanguage( "Label_DownloadCurrentFileProgress" ), (int)( ResourceManager.Instance._downloadProgress * 100 ) );
            // Adds one to show a one-based file number; a count of 2 out of 5 shows file 3 of 5.
            _label_TotalProgress.text = string.Format( InGameSystemMessage.GetPropertyFromLanguage( "Label_DownloadTotalProgress" ), ResourceManager.Instance._downloadCount + 1, ResourceManager.Instance._downloadEndCount );
            _sprite_CurProgress.fillAmount = ResourceManager.Instance._downloadProgress;
        }
    }

    public void Show() {
        // Show may run again; ContainsKey keeps the mapping built the first time.
        for ( int i = 0; i < Table<PrologueTableData>.DataList.Length; ++i ) {
            if ( !_groupStartID.ContainsKey( Table<PrologueTableData>.DataList[i].Group ) ) {
                _groupStartID.Add( Table<PrologueTableData>.DataList[i].Group, Table<PrologueTableData>.DataList[i].ID );
            }
        }

        _skipButton.SetActive( false );

        gameObject.SetActive( true );

        TextClear();

        SceneOff();
        // Playback always begins at ID 1, whatever the group.
        _curID = 1;
        Play();
    }

    private void Play() {
        _curData = Table<PrologueTableData>.GetProperty( _curID );
        if ( _curData != null ) {
            switch ( _curData.ActionType ) {
                case PrologueActionTypeEnum.kTextClear:
                    TextClear();
                    break;
                case PrologueActionTypeEnum.kScenePlay:
                    ScenePlay();
                    break;
                case PrologueActionTypeEnum.kSceneOff:
                    SceneOff();
                    break;
                case PrologueActionTypeEnum.kText:
                    Text();
                    break;
                case PrologueActionTypeEnum.kPlaySound:
                    PlaySound();
                    break;
            }

            // Started by name so that StopCoroutine("NextPlayWait") in OnNextButtonClick can
            // cancel the pending step.
            StartCoroutine( "NextPlayWait" );
        }
        else {
            // Reaching an ID with no row marks looping and restarts at ID 1 within the same call.
            _loopPlay = true;
            _curID = 1;
            Play();
        }
    }

    private void NextPlay() {
        ++_curID;
        Play();
    }

    private IEnumerator NextPlayWait() {
        if ( _curData != null ) {
            // With no current row there is no wait, and the next ID plays straight away.
            yield return new WaitForSeconds( _curData.NextPlayTime );
        }

        NextPlay();
    }

    private void TextClear() {
        for ( int i = 0; i < _labels.Length; ++i ) {
            _labels[i].gameObject.SetActive( false );
        }
    }

    private void ScenePlay() {
        SceneOff();

        if ( _curData != null ) {
            for ( int i = 0; i < _sceneList.Length; ++i ) {
                // Scenes are matched by GameObject name against the row's Text. Every match is
                // activated, the last one becomes _curPlayScene, and SceneOff later hides only
                // that one.
                if ( _sceneList[i].name.Equals( _curData.Text ) ) {
                    _curPlayScene = _sceneList[i];
                    _curPlayScene.SetActive( true );
                }
            }
        }
    }

    private void SceneOff() {
        if ( _curPlayScene != null ) {
            _curPlayScene.SetActive( false );
        }
    }

    private void Text() {
        if ( _curData != null ) {
            // A Position outside the label array is ignored, so no text is shown for that row.
            if ( _curData.Position >= 0 && _curData.Position < _labels.Length ) {
                _labels[_curData.Position].text = _curData.Text;
                // The label starts almost transparent and fades to full over 0.5 s.
                _labels[_curData.Position].alpha = 0.01f;

                _labels[_curData.Position].gameObject.SetActive( true );

                TweenAlpha tweenAlpha = UITweener.Begin<TweenAlpha>( _labels[_curData.Position].gameObject , 0.5f );
                tweenAlpha.from = 0.01f;
                tweenAlpha.to = 1.0f;

                // Text with a DurationTime of 0 or less stays on screen until a kTextClear row
                // hides it.
                if ( _curData.DurationTime > 0 ) {
                    StartCoroutine( HideText( _labels[_curData.Position].gameObject ) );
                }
            }
        }
    }

    private void PlaySound() {
        if ( _curData != null ) {
            if ( SoundManager.Instance != null ) {
                SoundManager.Instance.PlayMusic( _curData.Text );
            }
        }
    }

    /// <summary>
    /// DurationTime is read when the coroutine starts, so it belongs to the row that showed the
    /// text.
    /// </summary>
    private IEnumerator HideText(GameObject obj) {
        if ( _curData != null ) {
            yield return new WaitForSeconds( _curData.DurationTime );
        }


        obj.SetActive( false );
    }

    public void Hide() {
        gameObject.SetActive( false );
    }

    public void ShowDownloadUI() {
        _downloadPanelObj.SetActive( true );
    }

    public void HideDownloadUI() {
        _downloadPanelObj.SetActive( false );
    }
    public void ShowStartPanel() {
        // Only the first call takes effect: it shows the skip button and hides the download panel.
        if ( !_skipButton.activeInHierarchy ) {
            _skipButton.SetActive( true );
            _downloadPanelObj.SetActive( false );
        }
    }

    public void OnStartClick() {
        _loopPlay = true;
    }

    public void OnNextButtonClick() {
        if ( _curData != null ) {
            // In group 2, if group 3 exists playback jumps to its first ID; otherwise it goes back
            // to group 1, and if neither exists nothing happens.
            int nextGroup = _curData.Group + 1;

            if ( _groupStartID.ContainsKey( nextGroup ) ) {
                _curID = _groupStartID[ nextGroup ];
                // Stops the pending timer so it cannot advance the ID again right after the jump.
                StopCoroutine( "NextPlayWait" );
                Play();
            }
            else {
                nextGroup = 1;

                if ( _groupStartID.ContainsKey( nextGroup ) ) {
                    _curID = _groupStartID[ nextGroup ];
                    StopCoroutine( "NextPlayWait" );
                    Play();
                }
            }
        }
    }
}
