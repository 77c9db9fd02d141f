// Stand-in for the NGUI widget library: the controls (button, toggle, input, progress bar, slider,
// scroll bar, button message, event listener, drag-drop item). They answer the messages UICamera
// sends (OnClick, OnPress) as NGUI's do.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    /// <summary>
    /// A plain field here, so setting it only stops OnClick; NGUI's isEnabled is a property that
    /// also turns the button's collider off and shows the disabled colour.
    /// </summary>
    public bool isEnabled = true;
    public Color disabledColor = Color.grey;
    public string hoverSprite, pressedSprite, disabledSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite;
    // Sets the look of the button's own sprite.
    public string normalSprite
    {
        get { return mNormalSprite; }
        set { mNormalSprite = value; UISprite sp = GetComponent<UISprite>(); if (sp != null) sp.spriteName = value; }
    }

    void OnClick()
    {
        if (enabled && isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIToggle : MonoBehaviour
{
    static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public bool optionCanBeNone;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive, mStarted;

    // As NGUI: a toggle in a group is not switched off by setting false; another one is switched on.
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set { if (!mStarted) startsActive = value; else if (group == 0 || value || optionCanBeNone) Set(value); }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void OnClick() { if (enabled) value = !value; }

    void Set(bool state)
    {
        if (!mStarted) { startsActive = state; return; }
        if (mIsActive == state) return;
        if (group != 0 && state)
            foreach (UIToggle t in list.ToArray())
                if (t != this && t != null && t.group == group) t.Set(false);
        mIsActive = state;
        if (current == null)
        {
            current = this;
            try { EventDelegate.Execute(onChange); } finally { current = null; }
        }
    }
}

public class UIInput : MonoBehaviour
{
    // As NGUI: the input's label (a child, as its prefab holds it) shows what is typed.
    public UILabel label;
    void Awake()
    {
        if (label != null) return;
        GameObject g = new GameObject("label");
        g.transform.SetParent(transform, false);
        label = g.AddComponent<UILabel>();
        label.text = mValue;
    }
    string mValue = "";
    public string value { get { return mValue; } set { mValue = value; if (label != null) label.text = value; } }
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    public void Submit() { EventDelegate.Execute(onSubmit); }
}

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;
    /// <summary>
    /// This only clamps and stores the value. NGUI's bar also redraws its foreground and runs its
    /// onChange list when the value changes.
    /// </summary>
    public float value { get { return mValue; } set { mValue = System.Math.Clamp(value, 0f, 1f); } }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnPress, OnRelease }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
    void OnPress(bool isPressed)
    {
        if (enabled && (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease)) Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject go = target != null ? target : gameObject;
        go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction { None }

    public Restriction restriction = Restriction.None;
    public bool cloneOnDrag;
}
