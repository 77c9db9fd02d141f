using UnityEngine;

/// <summary>
/// A building of the player's own town in the castle lobby. Clicking it opens the info screen that
/// fits its kind: the castle's, a gate's or a resource building's.
/// </summary>
public class TownObject : MonoBehaviour
{
	public TownObjectInfo _info;
	public GameObject _model;

	public void SetInfo(TownObjectInfo info)
	{
		_info = info;
		gameObject.name = string.Format("TownObject_{0}", (int)info.tableData.TownObjectType);

		if (_model != null)
			Destroy(_model);

		_model = ResourceManager.Instance.RetrieveObject<GameObject>(string.Format("{0}{1}", "Resources/Arts/Town/Objects/", info.tableData.DataCode));
		if (_model != null)
		{
			_model = NGUITools.AddChild(gameObject, _model);
			_model.transform.localScale = Vector3.one * info.tableData.UIScale;
		}
	}

	void OnClick()
	{
		if (TownObjectPlacementUI.Instance != null && TownObjectPlacementUI.Instance.gameObject.activeSelf)
			return;

		TownObjectTypeEnum type = _info.tableData.TownObjectType;
		CastleLobbyUI.Instance.TownLobbyUIObjectHide();
		if (type == TownObjectTypeEnum.kCastle)
		{
			TownCastleInfoUI.Instance.Show(_info);
		}
		else if (type >= TownObjectTypeEnum.kGate1 && type <= TownObjectTypeEnum.kGate4)
		{
			TownGateInfoUI.Instance.Show(_info);
		}
		else
		{
			TownObjectInfoUI.Instance.Show(_info);
		}
	}
}
