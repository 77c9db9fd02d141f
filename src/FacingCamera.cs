using UnityEngine;

/// <summary>
/// 입자가 항상 카메라를 바라보게 한다.
/// </summary>
[AddComponentMenu("Scripts/Effect/FacingCamera")]
public class FacingCamera : MonoBehaviour {
	
	// Update is called once per frame
	void Update ()
    {
        // Turns the forward axis toward the main camera every frame; needs a camera tagged
        // MainCamera.
        transform.LookAt(Camera.main.transform);
	}
}
