using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Steps the slider it sits on (or under) with the gamepad while that slider is selected: left on
/// the navigate stick or pad raises leftAction, right raises rightAction. With pressPerTime each
/// press steps once; otherwise holding the direction keeps stepping after holdDelay, once every
/// holdInterval (real time, so a paused game still steps).
/// </summary>
public class SliderGamepadController : MonoBehaviour
{
    public UnityEvent leftAction = new UnityEvent();
    public UnityEvent rightAction = new UnityEvent();
    public bool pressPerTime;
    public float holdDelay = 0.4f;
    public float holdInterval = 0.05f;

    private Slider slider;
    /// <summary>-1 left, 1 right, 0 none: the direction held in the last frame.</summary>
    private int holdDir;
    private float holdTime;

    private void Awake()
    {
        slider = GetComponentInParent<Slider>();
    }

    private void Update()
    {
        int dir = 0;
        if (slider != null && Singleton<UIControllerManager>.Instance().lastDevice is Gamepad
            && EventSystem.current.currentSelectedGameObject == slider.gameObject)
        {
            float x = UIManager.Instance().input.actions.FindAction("Navigate").ReadValue<Vector2>().x;
            if (x < -0.5f)
            {
                dir = -1;
            }
            else if (x > 0.5f)
            {
                dir = 1;
            }
        }
        if (dir == 0)
        {
            holdDir = 0;
            return;
        }
        // A new press steps at once; a held one waits for holdDelay, then repeats.
        if (dir != holdDir)
        {
            holdDir = dir;
            holdTime = 0f;
            Step(dir);
            return;
        }
        if (pressPerTime)
        {
            return;
        }
        holdTime += Time.unscaledDeltaTime;
        if (holdTime >= holdDelay)
        {
            holdTime -= holdInterval;
            Step(dir);
        }
    }

    private void Step(int dir)
    {
        if (dir < 0)
        {
            leftAction.Invoke();
        }
        else
        {
            rightAction.Invoke();
        }
    }
}
