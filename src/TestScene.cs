/*
 * Counts frames in Update and, once more than a second of level time has passed, writes that count
 * and the screen size to a label.
 */
using UnityEngine;

public class TestScene : MonoBehaviour 
{
	public UILabel _labelFPS;
	
	public UIButton _button;

	private float 	_updateTime;
	private int 	_fps;
	private int 	_lastFps;
	
	public Camera _uiCamera;
	
	private int _screenX;
	private int _screenY;
	
	private 	UIRoot	root;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The frame that closes a window resets the count without adding itself to it.
		if (Time.timeSinceLevelLoad - _updateTime > 1.0f)
		{
			_lastFps = _fps;
			_updateTime = Time.timeSinceLevelLoad;
			_fps = 0;
			_labelFPS.text = "Screen W : " + Screen.width + " H : " + Screen.height + " FPS : " + _lastFps;
		}
		else
		{
			_fps++;
		}
	}
	
	void LateUpdate()
	{
	}
}
