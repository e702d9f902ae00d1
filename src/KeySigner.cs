using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Shows the remove-unit button hint while a ship cell is targeted or dragged. It reappears only
/// after the hover delay has elapsed.
/// </summary>
public class KeySignerForRemoveUnit : KeySigner
{
	protected override void Awake()
	{
		if (keySignerIcon != null)
		{
			keySignerIcon.Init(this);
			// The hint is filled only when keyboard hints are switched on or the last device was a
			// gamepad. Otherwise it starts hidden.
			if (Define.systemValue.keyboardShowOn || Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
			{
				SetInfo();
			}
			else
			{
				keySignerIcon.Disable();
			}
		}
		// These listeners are added on every Awake and are never removed in the code shown.
		Singleton<EventCenter>.Instance().AddEventListener(EventName.keysignerRefresh, SetInfo);
		Singleton<EventCenter>.Instance().AddEventListener(EventName.keyboardShowOn, KeyboardShowOn);
	}

	protected override void LateUpdate()
	{
		// The input callback is subscribed lazily on the first LateUpdate after enabling, and
		// OnDisable resets the flag. This keeps exactly one subscription per enabled period.
		if (!changed)
		{
			changed = true;
			InputSystem.onActionChange += OnActionChange;
		}
		if (ShipUnitVisual.targetShipCell != null || ShipUnitVisual.draggingShipCell != null)
		{
			if ((Define.systemValue.keyboardShowOn || Singleton<UIControllerManager>.Instance().lastDevice is Gamepad) && keySignerIcon != null)
			{
				// Hover time accumulates each frame. Once it reaches timeLimit, the hint is
				// refreshed and shown, and the counter restarts at zero.
				timeCount += Time.deltaTime;
				if (timeCount >= timeLimit)
				{
					timeCount = 0f;
					SetInfo();
					// An icon that is currently hidden is moved to the first sibling position
					// before it is shown, so it draws behind its siblings.
					if (!keySignerIcon.gameObject.activeSelf)
					{
						keySignerIcon.transform.SetAsFirstSibling();
					}
					keySignerIcon.EnableByHover(Singleton<UIControllerManager>.Instance().lastDevice);
				}
			}
		}
		else
		{
			// Losing the targeted and dragged cell resets the delay. The next hover then has to
			// wait the full timeLimit again.
			timeCount = 0f;
			keySignerIcon.Disable();
		}
	}

	protected override void OnDisable()
	{
		changed = false;
		InputSystem.onActionChange -= OnActionChange;
		hover = false;
	}

	public override void IconCheck()
	{
		if (!(keySignerIcon == null))
		{
			if (ShipUnitVisual.targetShipCell == null)
			{
				if (keySignerIcon.gameObject.activeSelf)
				{
					keySignerIcon.Disable();
				}
			}
			else if (keySignerIcon.gameObject.activeSelf)
			{
				// Text is rebuilt only when the input device changes while the icon is visible.
				// Otherwise the current text is kept.
				if (Singleton<UIControllerManager>.Instance().lastDevice != lastDevice)
				{
					SetInfo();
				}
			}
			else
			{
				keySignerIcon.Enable(Singleton<UIControllerManager>.Instance().lastDevice);
			}
		}
	}
}
/// <summary>
/// The slider hint ignores hover, clicks and disable. It only re-checks its icon when it is
/// enabled.
/// </summary>
public class KeySignerForSlider : KeySigner
{
	protected override void Awake()
	{
		if (keySignerIcon != null)
		{
			keySignerIcon.Init(this);
			if (Define.systemValue.keyboardShowOn || Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
			{
				SetInfo();
			}
			else
			{
				keySignerIcon.Disable();
			}
		}
		Singleton<EventCenter>.Instance().AddEventListener(EventName.keysignerRefresh, SetInfo);
		Singleton<EventCenter>.Instance().AddEventListener(EventName.keyboardShowOn, KeyboardShowOn);
	}

	protected override void LateUpdate()
	{
	}

	protected override void PointEnter()
	{
	}

	protected override void PointExit()
	{
	}

	protected override void OnPerformed(InputAction.CallbackContext callbackContext)
	{
	}

	protected override void OnDisable()
	{
	}

	private void OnEnable()
	{
		IconCheck();
	}

	public override void IconCheck()
	{
		if (!(keySignerIcon == null))
		{
			if (keySignerIcon.gameObject.activeSelf)
			{
				if (Singleton<UIControllerManager>.Instance().lastDevice != lastDevice)
				{
					SetInfo();
				}
			}
			else
			{
				keySignerIcon.Enable(Singleton<UIControllerManager>.Instance().lastDevice);
			}
		}
	}
}
public class KeySignerIcon : MonoBehaviour
{
	public Image icon;

	public Image iconKeyBoard;

	public TextMeshProUGUI iconKeyBoardText;

	private KeySigner keySigner;

	private void Awake()
	{
		iconKeyBoardText.gameObject.SetActive(value: true);
	}

	public void Init(KeySigner keySigner)
	{
		this.keySigner = keySigner;
	}

	private void OnEnable()
	{
		if (keySigner != null)
		{
			keySigner.IconCheck();
		}
	}

	/// <summary>
	/// Returns true only when the icon ends up visible. A keyboard or mouse also needs the
	/// keyboard-hint setting and a non-empty key label. Any other device hides everything.
	/// </summary>
	public bool Enable(InputDevice inputDevice)
	{
		if (inputDevice is Gamepad)
		{
			icon.gameObject.SetActive(value: true);
			iconKeyBoard.gameObject.SetActive(value: false);
			base.gameObject.SetActive(value: true);
			return true;
		}
		if (inputDevice is Keyboard || inputDevice is Mouse)
		{
			if (!Define.systemValue.keyboardShowOn || string.IsNullOrEmpty(iconKeyBoardText.text))
			{
				Disable();
				return false;
			}
			icon.gameObject.SetActive(value: false);
			iconKeyBoard.gameObject.SetActive(value: true);
			base.gameObject.SetActive(value: true);
			return true;
		}
		icon.gameObject.SetActive(value: false);
		iconKeyBoard.gameObject.SetActive(value: false);
		base.gameObject.SetActive(value: false);
		return false;
	}

	/// <summary>
	/// This works like Enable but skips the keyboard-hint setting check. The caller has already
	/// checked it, or the hint was requested by hover.
	/// </summary>
	public bool EnableByHover(InputDevice inputDevice)
	{
		if (inputDevice is Gamepad)
		{
			icon.gameObject.SetActive(value: true);
			iconKeyBoard.gameObject.SetActive(value: false);
			base.gameObject.SetActive(value: true);
			return true;
		}
		if (inputDevice is Keyboard || inputDevice is Mouse)
		{
			if (string.IsNullOrEmpty(iconKeyBoardText.text))
			{
				Disable();
				return false;
			}
			icon.gameObject.SetActive(value: false);
			iconKeyBoard.gameObject.SetActive(value: true);
			base.gameObject.SetActive(value: true);
			return true;
		}
		icon.gameObject.SetActive(value: false);
		iconKeyBoard.gameObject.SetActive(value: false);
		base.gameObject.SetActive(value: false);
		return false;
	}

	/// <summary>
	/// Each SetActive call is guarded by activeSelf, so an icon that is already hidden is left
	/// untouched.
	/// </summary>
	public void Disable()
	{
		if (base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(value: false);
		}
		if (icon.gameObject.activeSelf)
		{
			icon.gameObject.SetActive(value: false);
		}
		if (iconKeyBoard.gameObject.activeSelf)
		{
			iconKeyBoard.gameObject.SetActive(value: false);
		}
	}
}
