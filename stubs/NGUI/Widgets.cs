// Stand-in for the NGUI widget library: the widgets (label, sprite, texture), atlas, panel and root.
// They hold what the game sets and draw nothing.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public override float alpha { get { return color.a; } set { color.a = value; } }
    public Vector2 localSize { get { return new Vector2(width, height); } }
    public virtual Texture mainTexture { get { return null; } set { } }
}

public class UILabel : UIWidget
{
    public string text = "";

    // Releases the dynamic fonts; there are none here.
    public static void ClearFont() { }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";
    public float fillAmount = 1f;

    public override Texture mainTexture { get { return atlas != null && atlas.spriteMaterial != null ? atlas.spriteMaterial.mainTexture : null; } }

    // No atlas holds sprite rectangles here (there is no art), so no sprite is found.
    public UISpriteData GetAtlasSprite() { return null; }
}

public class UITexture : UIWidget
{
    Texture mTexture;
    public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UISpriteData
{
    public int x, y, width, height;
}

public class UIAtlas : MonoBehaviour
{
    // An atlas always has its material (with no texture here, as there is no art).
    public Material spriteMaterial = new Material((Shader)null);
}

public class UIPanel : UIRect { }

public class UIRoot : MonoBehaviour { }
