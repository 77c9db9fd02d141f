/*
 * Runs the event list panel. Show localizes once, hides the top info bar and asks UserInfo to
 * request the event list, and Hide restores the top bar. UpdateUI rebuilds one slot per entry in
 * UserInfo's event list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventUI : MonoBehaviour {
	public static EventUI Instance;

	public GameObject _uiObj;

	public UILabel _staticLabel_Title;
	public UILabel _staticLabel_Close;

	public GameObject _eventSlotRes;
	public UITable _listTable;
	public UIDraggableCamera draggable_camera;


	private bool _isFirstShow = true;

	private List<EventSlotUI> _list = new List<EventSlotUI> ();

	// Use this for initialization
	void Awake () {
		Instance = this;

		// The viewport renders through the camera named UI Camera2; Array.Find gives null when no
		// camera has that name.
		draggable_camera.GetComponent<UIViewport> ().sourceCamera = System.Array.Find<Camera> (Camera.allCameras, (Camera cam) => {
			return cam.name == "UI Camera2";
		});

		// Start runs only at the first activation, which is when _uiObj gets switched on.
		gameObject.SetActive (false);
	}

	//string 처리
	private void Localization() {
		_staticLabel_Title.text = InGameMessageTable.GetPropertyFromLanguage ("EventTitle");
		_staticLabel_Close.text = InGameMessageTable.GetPropertyFromLanguage ("_txtGameOptionMsgBtnClose");
	}

	void Start () {
		_uiObj.SetActive (true);
	}

	public void Show() {
		if (_isFirstShow) {
			Localization (); 
			_isFirstShow = false;
		}

		gameObject.SetActive (true);

		TopInfoUI.Instance.Hide ();

		UserInfo.Instance.Send_C2S_Event_List ();
	}

	public void Hide() {
		gameObject.SetActive (false);

		TopInfoUI.Instance.Show ();
	}

	public void UpdateUI() {
		for(int i = 0; i < _list.Count; i++) {
			GameObject.Destroy (_list[i].gameObject);
		}

		_list.Clear ();

		if (UserInfo.Instance._eventList.event_list != null) {
			for (int i = 0; i < UserInfo.Instance._eventList.event_list.Length; i++) {
				GameObject obj = NGUITools.AddChild (_listTable.gameObject, _eventSlotRes);

				if (obj) {
					EventSlotUI ui = obj.GetComponent<EventSlotUI> ();

					if (ui) {
						ui.SetInfo (UserInfo.Instance._eventList.event_list [i]);
						ui.drag_camera.draggableCamera = draggable_camera;

						// Slots stack downward 91 units apart, so entry 2 sits at y -182.
						ui.transform.localPosition = new Vector3 (0f, -91 * i, 0f);

						_list.Add (ui);
					}
				}
			}
		}

		// Turning off the spring stops any ongoing spring motion before the camera is reset to y
		// 42.
		draggable_camera.GetComponent<SpringPosition> ().enabled = false;
		draggable_camera.transform.localPosition = new Vector3 (0f, 42f, 0f);
	}
}
