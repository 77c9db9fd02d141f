using UnityEngine;

/// <summary>
/// 텍스쳐 좌표를 조정해 마치 애니매이션 처럼 보이게 한다.
/// </summary>
[AddComponentMenu("Scripts/Effect/UVAnimation")]
[ExecuteInEditMode]
public class UVAnimation : MonoBehaviour
{
    public bool UseRandomFrame = false;

    Material _material;
	// 텍스쳐 X 방향 최대 갯수
	int _horizBound;
    /// <summary>
    /// 현재 프레임.
    /// </summary>
    int _curFrame;
    /// <summary>
    /// 전체 프레임.
    /// </summary>
    public int TotalFrame = 16;
    /// <summary>
    /// 초당 프레임.
    /// </summary>
    public int FramePerSec = 10;
    /// <summary>
    /// 한 프레임 재생 시간.
    /// </summary>
    float _frameInterval;
    /// <summary>
    /// 프레임 진행 계산용 가중치.
    /// </summary>
    float _frameIncreaser;
    /// <summary>
    /// 한 프레임의 크기.
    /// </summary>
    public Vector2 Size = new Vector2(1, 1);

    public void Awake()
    {
        if (Application.isPlaying == true)
        {
            // In play mode each object gets its own material copy; in the editor the shared asset
            // is changed instead.
            _material = renderer.material;
        }
        else
        {
            _material = renderer.sharedMaterial;
        }
    }

	void Start ()
    {
        Ready();
    }

    public void Ready()
    {
        _frameInterval = 1.0f / FramePerSec;
        // Starts on a random frame so several copies do not animate in step.
        _curFrame = Random.Range(0, TotalFrame);
        // Frames per texture row; this divides the whole UV width by the frame size, e.g. 1 / 0.25 =
        // 4.
        _horizBound = Mathf.RoundToInt(1.0f / Size.x);
        SetFrame(_curFrame);
    }

    void FixedUpdate()
    {
        _frameIncreaser += Time.fixedDeltaTime;

        // Runs on the fixed step; leftover time carries over so the average rate holds at
        // FramePerSec.
        if (_frameIncreaser > _frameInterval)
        {
            _frameIncreaser -= _frameInterval;
            if(UseRandomFrame)
                _curFrame = Random.Range(0, TotalFrame);
            else
                _curFrame = (_curFrame + 1) % TotalFrame;

            SetFrame(_curFrame);
        }
    }

    /// <summary>
    /// 텍스쳐의 현재 프레임을 지정된 프레임으로 한다.
    /// </summary>
    void SetFrame(int frame)
    {
        // Frame 5 with 4 columns and size 0.25 gives offset (0.25, 0.25).
        _material.mainTextureOffset = new Vector2((frame % _horizBound) * Size.x, (frame / _horizBound) * Size.y);
    }
}
