/*
 * Keeps a single panel reachable through the static Instance field and toggles its visibility,
 * restarting a child alpha tween on each Show and disabling it on Hide.
 */
using UnityEngine;

public class AdvShardPanelUI : MonoBehaviour
{
    public static AdvShardPanelUI Instance;

    public UISprite _shardIcon;
    public UILabel _textUI;
    public UILabel _shardGetCount;
    private TweenAlpha _tween;

    void Awake()
    {
        // A later copy destroys its own game object, so Instance keeps pointing at the first
        // panel.
        if (Instance)
        {
            Destroy(gameObject); return;
        }
        Instance = this;
    }

    void Start()
    {
        _tween = GetComponentInChildren<TweenAlpha>();
    }

    public void Show()
    {
        gameObject.SetActive(true);

        if (_tween != null)
        {
            _tween.enabled = true;
            _tween.ResetToBeginning();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);

        if (_tween != null)
        {
            _tween.enabled = false;
        }
    }

    public void SetUiData(int stageNum)
    {
    }
}
