/*
 * Added at runtime to each lobby hero; it builds its own trigger collider and three
 * UIButtonMessage components. These route click, press and release to the private handlers. Update
 * replays an idle clip whenever nothing is playing, and while the character is pressed, horizontal
 * mouse movement spins the model. After release the spin decays to zero. A click asks LobbyBG to
 * bring an off-center slot to the center; otherwise it plays a reaction clip.
 */
using UnityEngine;

public class LobbyCharacter : MonoBehaviour
{
	private Animation _animation;
	
	private bool _isMouseDown = false;
	
	private float _rotY;
	
	private const float MaxRotationValue = 5.0f;

	private int _slotIdx;

	void Awake()
	{
		_animation = this.gameObject.GetComponent<Animation>();
		
		CapsuleCollider collider = this.gameObject.GetComponent<CapsuleCollider>();
		if (collider == null) collider = this.gameObject.AddComponent<CapsuleCollider>();
		
		NavMeshAgent agent = this.gameObject.GetComponent<NavMeshAgent>();
		if (agent != null)
		{
			// The capsule takes the agent's height and a radius 0.5 wider than the agent's;
			// without an agent both are 1.
			collider.radius = agent.radius + 0.5f;
			collider.height = agent.height;
		}
		else
		{
			collider.radius = 1.0f;
			collider.height = 1.0f;
		}
				
		// Raising the center by half the height puts the capsule's base at the object's pivot.
		collider.center = new Vector3(0, collider.height / 2.0f, 0);
		collider.isTrigger = true;
		
		UIButtonMessage button = this.gameObject.AddComponent<UIButtonMessage>();
		button.target = this.gameObject;
		button.functionName = "OnCharacterClick";
		button.trigger = UIButtonMessage.Trigger.OnClick;
								
		UIButtonMessage mouseDownButton = this.gameObject.AddComponent<UIButtonMessage>();
		mouseDownButton.target = this.gameObject;
		mouseDownButton.functionName = "OnCharacterMouseDown";
		mouseDownButton.trigger = UIButtonMessage.Trigger.OnPress;
		
		UIButtonMessage mouseUpButton = this.gameObject.AddComponent<UIButtonMessage>();
		mouseUpButton.target = this.gameObject;
		mouseUpButton.functionName = "OnCharacterMouseUp";
		mouseUpButton.trigger = UIButtonMessage.Trigger.OnRelease;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The stand clip is preferred and idle is the fallback; if neither exists, nothing is
		// played.
		if (_animation != null && !_animation.isPlaying)
		{
            if (this.animation.GetClip("stand") != null)
            {
                this.animation.Play("stand");
            }
            else if (this.animation.GetClip("idle") != null)
            {
                this.animation.Play("idle");
            }
		}
		
		if (_isMouseDown)
		{
			// The spin is clamped to ±5 degrees per frame; for example, Mouse X 2 gives 10, which
			// is clamped to 5.
			_rotY = Input.GetAxis("Mouse X") * MaxRotationValue;
			if (_rotY > MaxRotationValue)
			{
				_rotY = MaxRotationValue;
			}
			if (_rotY < -MaxRotationValue)
			{
				_rotY = -MaxRotationValue;
			}
		}
		
		if (_rotY != 0)
		{
			this.gameObject.transform.Rotate(new Vector3(0, -_rotY, 0));
		}
		
		// The spin decays toward zero at 2 per second, so 5 reaches 0 in 2.5 seconds. At exactly
		// 0, the else branch adds and clamps back to 0.
		if (_rotY > 0)
		{
            _rotY -= Time.deltaTime * 2.0f;
			if (_rotY < 0) _rotY = 0;
		}
		else
		{
            _rotY += Time.deltaTime * 2.0f;
			if (_rotY > 0) _rotY = 0;
		}
	}
	
	void OnMouseDown()
	{
	}
	
	void OnMouseUp()
	{
	}
	
	public void SetHeroSlotIdx(int idx)
	{
		_slotIdx = idx;
	}
	
	private void OnCharacterClick()
	{		
		if (this.animation != null)
        {
			// Rotation is started only when no turn is running and this slot is not the center;
			// otherwise stand1, or touch, is played.
			if (!LobbyBG.Instance.IsRotate && _slotIdx != LobbyBG.Instance.CenterHeroIdx)
			{
				LobbyBG.Instance.StartRotate(_slotIdx);
			}
			else if (this.animation.GetClip("stand1") != null)
			{
				this.animation.Play("stand1");
			}
			else if (this.animation.GetClip("touch") != null)
			{
				this.animation.Play("touch");
			}
		}
	}
	
	private void OnCharacterMouseDown()
	{
		_isMouseDown = true;
	}
	
	private void OnCharacterMouseUp()
	{
		_isMouseDown = false;
	}
}
