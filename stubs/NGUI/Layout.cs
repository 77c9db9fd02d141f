// Stand-in for the NGUI widget library: layout and scrolling (table, stretch, viewport, draggable
// camera, drag camera). The table lays its children out; the others hold what the game sets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public int columns;
    public Vector2 padding;
    public bool hideInactive = true;
    public bool repositionNow;

    void Start() { Reposition(); }

    void LateUpdate()
    {
        if (repositionNow) { repositionNow = false; Reposition(); }
    }

    // Places the (active) children in order, left to right, then a new row every `columns` children
    // (one row when columns is 0), each cell as large as the child's widget.
    public void Reposition()
    {
        float x = 0f, y = 0f, rowHeight = 0f;
        int col = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (hideInactive && !t.gameObject.activeSelf) continue;
            UIWidget w = t.GetComponentInChildren<UIWidget>();
            float cw = (w != null ? w.width : 0) + padding.x * 2f, ch = (w != null ? w.height : 0) + padding.y * 2f;
            t.localPosition = new Vector3(x + padding.x, -(y + padding.y), t.localPosition.z);
            x += cw;
            if (ch > rowHeight) rowHeight = ch;
            if (columns > 0 && ++col >= columns) { col = 0; x = 0f; y += rowHeight; rowHeight = 0f; }
        }
    }
}

public class UIStretch : MonoBehaviour
{
    public Camera uiCamera;
}

public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft, bottomRight;
}

public class UIDraggableCamera : MonoBehaviour
{
    public Vector2 scale = new Vector2(1f, 1f);
    public Vector2 currentMomentum;
    public bool mPressed;

    // Nothing is drawn, so the content has no bounds to keep the camera in and nothing moves.
    public bool ConstrainToBounds(bool immediate) { return false; }

    public void Scroll(float delta) { }
}

public class UIDragCamera : MonoBehaviour
{
    public UIDraggableCamera draggableCamera;
}
