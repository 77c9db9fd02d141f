using UnityEngine;

/// <summary>
/// Base of the screens that ManagementUI stacks (hero management, hero and equipment enchant, ...).
/// Each screen names its ManageType, its layer and the top bar state it shows with; ManagementUI
/// calls AwakeUI once for each screen it holds.
/// </summary>
public class ManagementBase : MonoBehaviour
{
	protected ManagementUI.ManageType _manageType;
	protected ManagementUI.LayerType _layerType;
	protected TopInfoUI.TopInfoUIState _topInfoData;

	public ManagementUI.ManageType ManageType
	{
		get { return _manageType; }
	}

	public ManagementUI.LayerType LayerType
	{
		get { return _layerType; }
	}

	public TopInfoUI.TopInfoUIState TopInfoData
	{
		get { return _topInfoData; }
	}

	public virtual void AwakeUI()
	{
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Called before the shop opens over this screen.
	/// </summary>
	public virtual void BeforeShop()
	{
	}

	/// <summary>
	/// Called when the shop closes and this screen is current again.
	/// </summary>
	public virtual void AfterShop()
	{
	}

	/// <summary>
	/// The top bar's back button: leaves this screen.
	/// </summary>
	public virtual void TopInfoBack()
	{
		ManagementUI.Instance.CloseManageUI();
	}
}
