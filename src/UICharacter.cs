using UnityEngine;

/// <summary>
/// A hero or building model shown in a screen rather than on a map: no navigation unless
/// _enableNavmesh, its "Shadow" child only when _showShadow, drawn on a UI layer, standing in its
/// idle clip. EffectSclae is the scale the effects it spawns are drawn at (252 is full size).
/// </summary>
public class UICharacter : MonoBehaviour
{
    public bool _showShadow = true;
    public bool _enableNavmesh = true;

    float _effectScale = 252f;

    public float EffectSclae
    {
        get { return _effectScale; }
    }

    /// <summary>The callers set the fields first, so the model is set up on its first frame.</summary>
    void Start()
    {
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        if (agent != null)
            agent.enabled = _enableNavmesh;

        Transform shadow = transform.Find("Shadow");
        if (shadow != null)
            shadow.gameObject.SetActive(_showShadow);

        PlayAnimation("stand1");
    }

    public void SetParticleScale(float scale)
    {
        _effectScale = scale;
    }

    public void SetLayerName(string layerName)
    {
        NGUITools.SetLayer(gameObject, LayerMask.NameToLayer(layerName));
    }

    /// <summary>
    /// Plays the model's clip of that action, named after the model ("hero01_stand1") or alone;
    /// false when the model has no such clip.
    /// </summary>
    public bool PlayAnimation(string animationName)
    {
        Animation anim = GetComponent<Animation>();
        if (anim == null)
            return false;

        string clipName = string.Format("{0}_{1}", gameObject.name, animationName);
        if (anim.GetClip(clipName) == null)
            clipName = animationName;
        if (anim.GetClip(clipName) == null)
            return false;

        anim.Play(clipName);
        return true;
    }
}
