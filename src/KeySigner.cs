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
/// <summary>
/// A key hint and shortcut for a control: the key (or gamepad button) of inputActionReference is
/// shown on keySignerIcon, and performing the action presses target. The hint is shown while
/// keyboard hints are switched on or the last device was a gamepad, and also after the pointer has
/// rested on the control for timeLimit seconds. Derived signers change when the hint shows and
/// what the action does.
/// </summary>
public class KeySigner : MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerExitHandler
{
	/// <summary>
	/// Set while the player types into a text field, so typed keys press no shortcut.
	/// </summary>
	public static bool inputing;

	public KeySignerIcon keySignerIcon;

	public InputActionReference inputActionReference;

	/// <summary>
	/// The control the action presses; the Selectable on this object when none is set.
	/// </summary>
	public Selectable target;

	/// <summary>
	/// Seconds the pointer must rest on the control before the hint shows by hover.
	/// </summary>
	public float timeLimit = 1f;

	public float timeCount;

	public bool hover;

	/// <summary>
	/// True once this enabled period's input callbacks are subscribed (in LateUpdate); OnDisable
	/// clears it.
	/// </summary>
	protected bool changed;

	/// <summary>
	/// The device the hint was last filled for.
	/// </summary>
	protected InputDevice lastDevice;

	protected virtual void Awake()
	{
		if (target == null)
		{
			target = GetComponent<Selectable>();
		}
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

	protected virtual void LateUpdate()
	{
		// Subscribed lazily once per enabled period; OnDisable takes both off again.
		if (!changed)
		{
			changed = true;
			InputSystem.onActionChange += OnActionChange;
			if (inputActionReference != null)
			{
				inputActionReference.action.performed += OnPerformed;
			}
		}
		// A hover shows the hint after timeLimit even with keyboard hints off. A full timeCount
		// shows it at the next frame.
		if (hover && keySignerIcon != null && !keySignerIcon.gameObject.activeSelf)
		{
			timeCount += Time.deltaTime;
			if (timeCount >= timeLimit)
			{
				timeCount = 0f;
				SetInfo();
				keySignerIcon.EnableByHover(Singleton<UIControllerManager>.Instance().lastDevice);
			}
		}
	}

	protected virtual void OnDisable()
	{
		changed = false;
		InputSystem.onActionChange -= OnActionChange;
		if (inputActionReference != null)
		{
			inputActionReference.action.performed -= OnPerformed;
		}
		hover = false;
	}

	public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
	{
		PointEnter();
	}

	public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
	{
		PointExit();
	}

	protected virtual void PointEnter()
	{
		hover = true;
		timeCount = 0f;
	}

	/// <summary>
	/// Leaving ends the hover; a hint shown only by hover goes with it.
	/// </summary>
	protected virtual void PointExit()
	{
		hover = false;
		timeCount = 0f;
		if (keySignerIcon != null && !Define.systemValue.keyboardShowOn && !(Singleton<UIControllerManager>.Instance().lastDevice is Gamepad))
		{
			keySignerIcon.Disable();
		}
	}

	/// <summary>
	/// Presses target as a submit would, unless it is not interactable, the player is typing, the
	/// action was not performed this frame, the debug GUI is open or the game is not focused.
	/// </summary>
	protected virtual void OnPerformed(InputAction.CallbackContext callbackContext)
	{
		if (target == null || !target.IsInteractable())
		{
			return;
		}
		if (inputing)
		{
			return;
		}
		if (!callbackContext.action.WasPerformedThisFrame())
		{
			return;
		}
		if (GameMasterManager.GUIOpen)
		{
			return;
		}
		if (!Application.isFocused)
		{
			return;
		}
		UnityEngine.EventSystems.ExecuteEvents.Execute(target.gameObject, new UnityEngine.EventSystems.BaseEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.submitHandler);
	}

	/// <summary>
	/// Shows the hint when it is hidden, or refills it when the device changed while it shows.
	/// </summary>
	public virtual void IconCheck()
	{
		if (keySignerIcon == null)
		{
			return;
		}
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

	/// <summary>
	/// Fills the hint for the last device: the keyboard label is the action's keyboard (or mouse)
	/// bindings as shown to a player; the gamepad icon is the icon's own. A hint that shows is
	/// switched to the part for that device.
	/// </summary>
	protected void SetInfo()
	{
		if (keySignerIcon == null)
		{
			return;
		}
		lastDevice = Singleton<UIControllerManager>.Instance().lastDevice;
		if (inputActionReference != null)
		{
			InputAction action = inputActionReference.action;
			string label = null;
			for (int i = 0; i < action.bindings.Count; i++)
			{
				string path = action.bindings[i].effectivePath;
				if (path == null || !(path.StartsWith("<Keyboard>") || path.StartsWith("<Mouse>")))
				{
					continue;
				}
				string display = action.GetBindingDisplayString(i);
				label = label == null ? display : label + "/" + display;
			}
			keySignerIcon.iconKeyBoardText.text = label;
		}
		if (keySignerIcon.gameObject.activeSelf)
		{
			keySignerIcon.Enable(lastDevice);
		}
	}

	/// <summary>
	/// The keyboard hint setting changed: the hint follows it at once.
	/// </summary>
	protected void KeyboardShowOn()
	{
		if (keySignerIcon == null)
		{
			return;
		}
		if (Define.systemValue.keyboardShowOn || Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
		{
			SetInfo();
			IconCheck();
		}
		else
		{
			keySignerIcon.Disable();
		}
	}

	/// <summary>
	/// Any performed action may come from another device, so the hint is checked again.
	/// </summary>
	protected void OnActionChange(object obj, InputActionChange change)
	{
		if (change == InputActionChange.ActionPerformed)
		{
			IconCheck();
		}
	}
}
