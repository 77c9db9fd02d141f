/*
 * Runs the hero equipment screen as a single instance that owns two groups of panels, main states
 * and sub-states, each looked up by an enum key. Show first registers the panels from the
 * inspector arrays and hides them, then starts SendPacket, which asks the server for the item
 * inventory and polls until it arrives. After that it opens the info state through SwitchState.
 * Sub-states are switched on and off separately with TurnOnSubState and TurnOffSubState, and
 * ClearSubStates hides all of them. SwitchState and the sub-state calls only work after InitStates
 * has filled the dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class HeroUIEquip : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy their own GameObject, so only one HeroUIEquip
    /// stays live.
    /// </summary>
    public static HeroUIEquip Instance;

    private HeroUIEquipBase _activeState;
    private ItemInfo _activeItem;
    /// <summary>
    /// Filled by InitStates from heroUIEquipStates, where array slot i is stored under enum value i
    /// + 1.
    /// </summary>
    private Dictionary<HeroUIConst.EquipStateType, HeroUIEquipBase> _stateDic = new Dictionary<HeroUIConst.EquipStateType, HeroUIEquipBase>();
    /// <summary>
    /// Filled the same way from heroUIEquipSubStates. ClearSubStates relies on its keys running
    /// from 1 to Count with no gaps.
    /// </summary>
    private Dictionary<HeroUIConst.EquipStateSubType, HeroUIEquipBase> _stateSubDic = new Dictionary<HeroUIConst.EquipStateSubType, HeroUIEquipBase>();

    public HeroUIEquipBase[] heroUIEquipStates;
    public HeroUIEquipBase[] heroUIEquipSubStates;

    ///////////////////////////////////////////////////////////////////////////
    //public const static function.

    public ItemInfo ActiveItem
    {
        set { _activeItem = value; }
        get { return _activeItem; }
    }

    public HeroUIEquipBase activeState
    {
        get { return _activeState; }
    }

    public HeroUIConst.EquipStateType ActiveStateType
    { 
        // Reverse lookup of the key whose panel is the active one. If nothing matches, such as
        // before the first SwitchState, FirstOrDefault returns a default pair, so the result is
        // the enum value 0.
        get {return _stateDic.FirstOrDefault(aValue => aValue.Value == _activeState).Key;}
    }

    ///////////////////////////////////////////////////////////////////////////
    //Monobehaviour variative.

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    ///////////////////////////////////////////////////////////////////////////
    //Monobehaviour private  static function.

    private void InitStates()
    {
        // Slot i maps to enum value i + 1. For example, heroUIEquipStates[0] is stored as value 1,
        // so enum value 0 never names a panel.
        for (int i = 0; i < heroUIEquipStates.Length; ++i)
        {
            if (heroUIEquipStates[i] != null)
            {
                // The ContainsKey check lets Show run more than once without Dictionary.Add
                // throwing on a key that is already there.
                if (!_stateDic.ContainsKey((HeroUIConst.EquipStateType)(i + 1)))
                {
                    _stateDic.Add((HeroUIConst.EquipStateType)(i + 1), heroUIEquipStates[i]);
                }

                // Every registered panel starts hidden, so the SwitchState call that comes later
                // leaves exactly one main state visible.
                if (heroUIEquipStates[i].gameObject.activeSelf)
                {
                    heroUIEquipStates[i].gameObject.SetActive(false);
                }
            }
            else
            {
                // A null slot ends the whole method. Later slots, the sub-state loop and the panel
                // hiding below are not reached.
                return;
            }
        }

        for (int i = 0; i < heroUIEquipSubStates.Length; ++i)
        {
            if (heroUIEquipSubStates[i] != null)
            {
                if (!_stateSubDic.ContainsKey((HeroUIConst.EquipStateSubType)(i + 1)))
                {
                    _stateSubDic.Add((HeroUIConst.EquipStateSubType)(i + 1), heroUIEquipSubStates[i]);
                }

                if (heroUIEquipSubStates[i].gameObject.activeSelf)
                {
                    heroUIEquipSubStates[i].gameObject.SetActive(false);
                }
            }
            else
            {
                return;
            }
        }

        // Closes the other hero screens that may be open, each only if it exists and is active.
        if ((HeroUIStateAdv.Instance != null) && HeroUIStateAdv.Instance.gameObject.activeSelf)
        {
            HeroUIStateAdv.Instance.Hide();
        }

        if ((HeroUIStatePvpTeam.Instance != null) && HeroUIStatePvpTeam.Instance.gameObject.activeSelf)
        {
            HeroUIStatePvpTeam.Instance.Hide();
        }

        if ((HeroUIStatePvpArena.Instance != null) && HeroUIStatePvpArena.Instance.gameObject.activeSelf)
        {
            HeroUIStatePvpArena.Instance.Hide();
        }

        if ((HeroUIStateTownBattle.Instance != null) && HeroUIStateTownBattle.Instance.gameObject.activeSelf)
        {
            HeroUIStateTownBattle.Instance.Hide();
        }

        if ((HeroUIStateTeam.Instance != null) && HeroUIStateTeam.Instance.gameObject.activeSelf)
        {
            HeroUIStateTeam.Instance.Hide();
        }
    }

    public void ClearSubStates()
    {
        // Indexes keys 1..Count. This holds because InitStates adds sub-states from slot 0 upward
        // and stops at the first null.
        if (_stateSubDic != null && 0 < _stateSubDic.Count)
        {
            for (int i = 0; i < _stateSubDic.Count; ++i)
            {
                _stateSubDic[(HeroUIConst.EquipStateSubType)(i + 1)].gameObject.SetActive(false);
            }
        }
    }

    ///////////////////////////////////////////////////////////////////////////
    //Monobehaviour main static function.

    public void Show()
    {
            if ((HeroUIManager.Instance != null) && (ItemInven.Instance != null))
            {
                InitStates();

                // Unity's string-based StopCoroutine stops a SendPacket started earlier by name,
                // so repeated Show calls do not stack polling loops.
                StopCoroutine("SendPacket");
                StartCoroutine("SendPacket");
            }
            else
            {
                HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateTeam);
            }
    }

    public void Hide()
    {
        if ((HeroUIManager.Instance != null) && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    ///////////////////////////////////////////////////////////////////////////
    //public static function.

    private IEnumerator SendPacket()
    {
        if (ClientSocket.Instance._IsLogin)
        {
            ItemInven itemInven = ItemInven.Instance;
    
            itemInven.Send_C2S_Item_Inven();
            // Polls every 0.01 seconds until the inventory reports an update. Only then does the
            // info state open on fresh item data.
            while (itemInven.IsUpdate == false)
            {
                yield return new WaitForSeconds(0.01f);
            }
        }
        else
        {
            Hide();
            TownInfo.Instance.LoadTownLobby();
            string message = InGameSystemMessage.GetPropertyFromLanguage("CantConnect");
            MessageBoxUI.Instance.PushMessageBox(message);

            yield return false;
        }

        HeroUIStateInfo.Instance.Hide();

        // Opens the info panel as the first equipment state once the data is ready.
        SwitchState(HeroUIConst.EquipStateType.kStateInfo);
    }

    ///////////////////////////////////////////////////////////////////////////
    //public static function.

    public void SwitchState(HeroUIConst.EquipStateType newStateType)
    {
        // The lookup runs before the zero check. Any value not registered by InitStates throws
        // KeyNotFoundException.
        HeroUIEquipBase heroUIEquipState = _stateDic[newStateType];

        if (0 != newStateType)
        {
            if ((_activeState != null) && _activeState.gameObject.activeSelf && (_activeState != heroUIEquipState))
            {
                HeroUIEquipBase activeState = _activeState;

                // For Up and Mix, _activeState already points at the new panel while the old
                // panel's Hide runs. Anything that reads activeState or ActiveStateType during
                // that Hide therefore sees the new state.
                if ((newStateType == HeroUIConst.EquipStateType.kStateUp) || (newStateType == HeroUIConst.EquipStateType.kStateMix))
                {
                    _activeState = heroUIEquipState;
                }
                
                activeState.Hide();
            }

            // Runs whether or not a different panel was visible, so switching to the current state
            // calls Show on it again.
            _activeState = heroUIEquipState;
            _activeState.Show();
        }
    }

    public void TurnOnSubState(HeroUIConst.EquipStateSubType subStateType)
    {
        if (0 != subStateType)
        {
            HeroUIEquipBase heroUIEquipSubState = _stateSubDic[subStateType];

            // Show is called only on a hidden sub-state, so turning on a visible one does not set
            // it up again.
            if ((heroUIEquipSubState != null) && !heroUIEquipSubState.gameObject.activeSelf)
            {
                heroUIEquipSubState.Show();
            }
        }
    }

    public void TurnOffSubState(HeroUIConst.EquipStateSubType subStateType)
    {
        if (0 != subStateType)
        {
            HeroUIEquipBase heroUIEquipSubState = _stateSubDic[subStateType];
            // Mirrors TurnOnSubState: Hide is called only when the panel is currently active.
            if ((heroUIEquipSubState != null) && heroUIEquipSubState.gameObject.activeSelf)
            {
                heroUIEquipSubState.Hide();
            }
        }
    }
}
