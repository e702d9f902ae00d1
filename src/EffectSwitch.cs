/*
 * Button that hides itself when a battle initialises and reappears when it clears. Init stores a
 * click callback and a display callback; each click runs the click callback, then the display
 * callback with this switch.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class EffectSwitch : MonoBehaviour
{
    public ButtonExtension buttonExtension;
    public HoverTipsProperty hoverTipsProperty;
    protected virtual void Awake()
    {
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleInit, Hide);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleClear, Show);
        buttonExtension.AddOnClick(Click);
    }
    protected virtual void OnDestroy()
    {
        // Unhooks the listeners so the shared event center stops calling Hide or Show on a
        // destroyed object.
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleInit, Hide);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleClear, Show);
    }
    void Hide()
    {
        gameObject.SetActive(false);
    }
    void Show()
    {
        gameObject.SetActive(true);
    }
    Action clickAction;
    Action<EffectSwitch> showAction;

    public void Init(Action clickAction,Action<EffectSwitch> setAction)
    {
        showAction = setAction;
        this.clickAction = clickAction;
        // Runs once here so the display is set before any click.
        setAction?.Invoke(this);
    }

    protected virtual void Click()
    {
        clickAction?.Invoke();
        showAction?.Invoke(this);
    }
}
