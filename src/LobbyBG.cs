/*
 * Shows up to three lobby heroes on a turntable that the tween _tr turns in 120-degree steps.
 * StartRotate picks a turning direction toward the target slot, and LeftRotate or RightRotate
 * starts the tween from the current center angle. Update treats the tween being disabled as the
 * end of a turn and then commits nextCenterSlot as the new center. After seven idle seconds it
 * turns to the next slot on its own.
 */
using UnityEngine;

public class LobbyBG : MonoBehaviour
{
	public static LobbyBG	Instance;

	/// <summary>
	/// Indexed by slot 0 to 2, matching _characterSlot, so the idx passed to LoadHeroCharacter and
	/// DeleteCharacter must be in that range.
	/// </summary>
	private GameObject[] _heroObj = new GameObject[3];
    public GameObject[] _characterSlot;
    public GameObject _lobby_ch_floor;

	private int _centerHeroIdx = 0;
	public int CenterHeroIdx
	{
		get
		{
			return _centerHeroIdx;
		}
	}

	private bool _isRotate = false;
	public bool IsRotate
	{
		get
		{
			return _isRotate;
		}
	}

    private float _lastRotateTime = 0f;
	
	public TweenRotation _tr;

	void Awake()
	{
		Instance = this;
        _lastRotateTime = Time.realtimeSinceStartup;
	}

    public void Show()
    {
        this.gameObject.SetActive(true);
        this._lastRotateTime = Time.realtimeSinceStartup;

    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

	public void LoadHeroCharacter(string dataCode, int idx)
	{
		string string_resource_path = ResourceManager.CharacterPath();
		string obj_resource_path = ResourceManager.CharacterPath() + dataCode;
						
		if (_heroObj[idx] != null)
		{
			GameObject.Destroy(_heroObj[idx]);
		}		

		_heroObj [idx] = ResourceManager.Instance.RetrieveObject<GameObject>(obj_resource_path);
        // AddChild instantiates the retrieved prefab under the slot, and the array then holds that
        // instance.
        _heroObj [idx] = NGUITools.AddChild (_characterSlot [idx], _heroObj[idx]);


		LobbyCharacter temp = _heroObj[idx].AddComponent<LobbyCharacter>();
		if (temp != null) temp.SetHeroSlotIdx(idx);
	}

    /// <summary>
    /// The target slot is committed to _centerHeroIdx only after the tween finishes.
    /// </summary>
    int nextCenterSlot = 0;

	/// <summary>
	/// Turns left when slotIdx is one past the center modulo 3 and right when it is one before; the
	/// same slot does nothing.
	/// </summary>
	public void StartRotate(int slotIdx)
	{
        this.nextCenterSlot = slotIdx;

		if (_centerHeroIdx == 0)
		{
			if (slotIdx == 1)
			{
				LeftRotate();
			}
			else if (slotIdx == 2)
			{
				RightRotate();
			}
		}
		else if (_centerHeroIdx == 1)
		{
			if (slotIdx == 2)
			{
				LeftRotate();
			}
			else if (slotIdx == 0)
			{
				RightRotate();
			}
		}
		else if (_centerHeroIdx == 2)
		{
			if (slotIdx == 0)
			{
				LeftRotate();
			}
			else if (slotIdx == 1)
			{
				RightRotate();
			}
		}
	}
	
	public void LeftRotate()
	{
		if (!_isRotate)
		{
			_isRotate = true;
			
			// With center 1, the tween runs z from -120 to -240.
			_tr.from = new Vector3(270.0f, 0.0f, (-120) * _centerHeroIdx);
			_tr.to = new Vector3(270.0f, 0.0f, (-120) * _centerHeroIdx - 120);
			_tr.enabled = true;
			_tr.ResetToBeginning();

            _lastRotateTime = Time.realtimeSinceStartup;
		}
	}
	
	public void RightRotate()
	{
		if (!_isRotate)
		{
			_isRotate = true;
			
			_tr.from = new Vector3(270.0f, 0.0f, (-120) * _centerHeroIdx);
			_tr.to = new Vector3(270.0f, 0.0f, (-120) * _centerHeroIdx + 120);
			_tr.enabled = true;
			_tr.ResetToBeginning();

            _lastRotateTime = Time.realtimeSinceStartup;
		}
	}

	void Update()
	{
		if (_isRotate)
		{
			if (_tr != null && !_tr.enabled)
			{
				_isRotate = false;
				_centerHeroIdx = this.nextCenterSlot;	
			}
		}
        else if( (Time.realtimeSinceStartup - this._lastRotateTime > 7.0f))
		{
            // For example, center 2 gives 3, which wraps to 0.
            this.nextCenterSlot = _centerHeroIdx + 1;
            if (this.nextCenterSlot > 2) this.nextCenterSlot = 0;
			LeftRotate();
		}
	}

	public void DeleteCharacter (int idx)
	{
		if (_heroObj[idx] != null)
		{
			GameObject.Destroy(_heroObj[idx]);
			_heroObj[idx] = null;
		}
	}
}
