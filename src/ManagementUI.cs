using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stacks the management screens (hero management, enchant, evolution, mix, formation, equipment
/// enchant): the top one is shown with its top bar state, and closing it shows the one below.
/// Closing the last one puts the top bar back in its state from before, then calls
/// AfterExitManagementDel once (the screen that opened management returns), or goes back to the
/// lobby of the scene (TopInfoUI.ShowLobby) when none is set.
/// </summary>
public class ManagementUI : MonoBehaviour
{
    public enum ManageType
    {
        kNone,
        kHeroManageUI,
        kHeroEnchantUI,
        kHeroEvolutionUI,
        kHeroMixUI,
        kFormationManageUI,
        kEquipEnchantUI
    }

    public enum LayerType
    {
        kNGUI
    }

    /// <summary>States of the stack as a whole: kNone is "no screen open".</summary>
    public static class ManagementUIState
    {
        public const ManageType kNone = ManageType.kNone;
    }

    public delegate void AfterExitManagementDelegate();
    public static AfterExitManagementDelegate AfterExitManagementDel = null;

    public static ManagementUI Instance = null;

    /// <summary>The screens this holds, one per ManageType.</summary>
    public ManagementBase[] _manageUIs;

    List<ManagementBase> _openUIs = new List<ManagementBase>();
    TopInfoUI.TopInfoUIState _openState;

    public ManagementBase CurrentManageUI
    {
        get { return _openUIs.Count > 0 ? _openUIs[_openUIs.Count - 1] : null; }
    }

    public ManageType CurrentManageType
    {
        get { return _openUIs.Count > 0 ? CurrentManageUI.ManageType : ManageType.kNone; }
    }

    void Awake()
    {
        Instance = this;
        for (int i = 0; i < _manageUIs.Length; ++i)
        {
            _manageUIs[i].AwakeUI();
            _manageUIs[i].gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public bool IsContainsManageUI(ManageType manageType)
    {
        return _openUIs.Exists(ui => ui.ManageType == manageType);
    }

    public void AddManageUI(ManageType manageType)
    {
        ManagementBase ui = System.Array.Find(_manageUIs, val => val.ManageType == manageType);
        if (ui == null)
            return;

        if (CurrentManageUI != null)
            CurrentManageUI.Hide();
        else
            _openState = TopInfoUI.Instance._state;

        _openUIs.Remove(ui);
        _openUIs.Add(ui);

        ui.Show();
        TopInfoUI.Instance.Show();
        TopInfoUI.Instance.ChangeState(ui.TopInfoData);
    }

    public void CloseManageUI()
    {
        if (_openUIs.Count == 0)
            return;

        ManagementBase closed = CurrentManageUI;
        _openUIs.RemoveAt(_openUIs.Count - 1);
        closed.Hide();

        if (CurrentManageUI != null)
        {
            CurrentManageUI.Show();
            TopInfoUI.Instance.ChangeState(CurrentManageUI.TopInfoData);
            return;
        }

        TopInfoUI.Instance.ChangeState(_openState);
        AfterExitManagementDelegate afterExit = AfterExitManagementDel;
        AfterExitManagementDel = null;
        if (afterExit != null)
            afterExit();
        else
            TopInfoUI.Instance.ShowLobby();
    }
}
