using UnityEngine;

/// <summary>
/// 제거 될 때까지 남은 시간을 재생한다.
/// </summary>
[AddComponentMenu("Scripts/Effect/DestroyTimer")]
public class DestroyTimer : MonoBehaviour
{
    /// <summary>
    /// 프레임 단위의 남은 출력 시간. (30프레임 기준)
    /// </summary>
    public float LengthFrame;

    float lifeTime;
    float _lastUpdateTime;

    private bool isStart;
	// Use this for initialization
	void Start ()
    {
        _lastUpdateTime = Time.realtimeSinceStartup;
        // LengthFrame counts frames at 30 per second, so 45 frames gives 1.5 seconds.
        lifeTime = LengthFrame / 30.0f;
        isStart = true;
	}

    public float _lifeTime
    {
        get
        {
          return lifeTime;
        }
        set
        {
            lifeTime = value;
        }
    }

	
	// Update is called once per frame
	void Update ()
    {
        if (!isStart)
            return;

        if (BattleManager.Instance != null && BattleManager.Instance.IsPause() == true)
        {
            // While the battle is paused the reference time keeps moving, so the pause is not
            // subtracted when play resumes.
            _lastUpdateTime = Time.realtimeSinceStartup;
            return;
        }


		// Real elapsed time scaled by timeScale, so slow motion stretches the lifetime and
		// timeScale 0 freezes it.
		lifeTime -= (Time.realtimeSinceStartup - _lastUpdateTime) * Time.timeScale;
        if (lifeTime <= 0.0f)
		{
			Destroy(this.gameObject);
		}
		_lastUpdateTime = Time.realtimeSinceStartup;
	}
}
