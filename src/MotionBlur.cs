using UnityEngine;

/// <summary>
/// The camera's motion blur setting: blurAmount is how much of the last frame is kept (0 is off).
/// </summary>
public class MotionBlur : MonoBehaviour
{
    public static MotionBlur Instance = null;

    public float blurAmount = 0.8f;

    void Awake()
    {
        Instance = this;
    }
}
