/*
 * Copies a hero icon sprite's atlas texture into a UITexture and hides the sprite. An editor
 * context-menu entry runs this with a fixed icon name.
 */
using UnityEngine;

public class HeroMaskTexture : MonoBehaviour
{
    public UISprite _heroIconSprite;
    public UITexture _uiTexture;

	// Use this for initialization
	void Start ()
    {
	    
	}

    /// <summary>
    /// ContextMenu adds "Execute" to this component's inspector menu, so it can run in the editor.
    /// </summary>
    [ContextMenu("Execute")]
    void Execute()
    {
        SetHeroIcon("I_H01_02");
    }

    void SetHeroIcon(string iconName)
    {
        _heroIconSprite.spriteName = iconName;
        // UISprite.mainTexture is the atlas texture, so the UITexture gets the whole atlas, not
        // just the icon's rectangle.
        _uiTexture.mainTexture = _heroIconSprite.mainTexture;
        _heroIconSprite.gameObject.SetActive(false);
    }

    void MakePixelPerfect()
    {
        // Returns early if the sprite name has no atlas entry.
        UISpriteData sd = _heroIconSprite.GetAtlasSprite();
        if (sd == null) return;

        Texture tex = _heroIconSprite.mainTexture;
        // Sprite rectangle divided by 2048: x 1024 and width 94 give x 0.5 and x2 ≈ 0.546.
        float x = sd.x / (float)2048;
        float y = sd.y / (float)2048;
        float x2 = x + (float)sd.width / 2048;
        float y2 = y + (float)sd.height / 2048;
        _uiTexture.mainTexture.width = 94;
        _uiTexture.mainTexture.height = 94;

    }
}
