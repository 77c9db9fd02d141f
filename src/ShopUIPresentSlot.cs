/*
 * Friend entry in the present panel that shows the nickname on its child label and hands its
 * friend to ShopUI when clicked, but only while the panel is active.
 */
using UnityEngine;

public class ShopUIPresentSlot : MonoBehaviour
{
	private UIDragCamera _dragCamera;

	private UILabel _userNickName;

	public FriendInfo _userData;

	public void SetInfo(FriendInfo info, UIDraggableCamera camera)
	{
		_userData = info;
		_dragCamera = base.gameObject.GetComponent<UIDragCamera>();
		_dragCamera.draggableCamera = camera;
		// Finds the nickname label by the child's object name, so renaming it in the prefab leaves
		// the text unset.
		UILabel[] componentsInChildren = base.gameObject.GetComponentsInChildren<UILabel>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].name == "Label_User_NickName")
			{
				componentsInChildren[i].text = info.nickname;
			}
		}
	}

	public void OnClickSendPresent()
	{
		if (ShopUIPresentPanel.Instance != null && ShopUIPresentPanel.Instance.gameObject.activeSelf)
		{
			ShopUI.Instance.OnClickSendPresent(_userData);
		}
	}
}
