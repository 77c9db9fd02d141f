using UnityEngine;
using System.Collections;

/// <summary>
/// 비활성화 될 떄까지 남은 시간을 재생한다.
/// </summary>
public class DisableTimer : MonoBehaviour
{
    /// <summary>
    /// 프레임 단위의 남은 출력 시간. (30프레임 기준)
    /// </summary>
	public float LengthFrame;

	void Start()
	{
		StartCoroutine("StartDisable");
	}

	IEnumerator StartDisable()
	{
		// Frames at 30 per second; 60 frames hides the object after 2 seconds of scaled time.
		yield return new WaitForSeconds(LengthFrame / 30.0f);
        this.gameObject.SetActive(false);

	}
}
