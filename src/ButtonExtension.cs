using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's button. Pointer enter/exit and select/deselect take listeners in code
/// (AddPointEnter, AddOnSelect…), raised whether or not the button is interactable so hover tips
/// still show on a locked button. Clicks go to onClick as on any Button; a press also tells every
/// listener of EventName.buttonClick which button it was (cores and held cells pick up and drop
/// on it). Each state change also tints the text of a ButtonExtensionProperty on the button and
/// the enabled ButtonExtraImageProperty images under it.
/// </summary>
public class ButtonExtension : Button
{
    private UnityEvent pointEnter = new UnityEvent();

    private UnityEvent pointExit = new UnityEvent();

    private UnityEvent select = new UnityEvent();

    private UnityEvent deselect = new UnityEvent();

    public void AddOnClick(UnityAction action)
    {
        onClick.AddListener(action);
    }

    /// <summary>
    /// Takes off a click listener added with AddOnClick, so the handler no longer runs.
    /// </summary>
    public void RemoveOnClick(UnityAction action)
    {
        onClick.RemoveListener(action);
    }

    public void ClearOnClick()
    {
        onClick.RemoveAllListeners();
    }

    public void AddPointEnter(UnityAction action)
    {
        pointEnter.AddListener(action);
    }

    public void ClearPointEnter()
    {
        pointEnter.RemoveAllListeners();
    }

    public void AddPointExit(UnityAction action)
    {
        pointExit.AddListener(action);
    }

    public void ClearPointExit()
    {
        pointExit.RemoveAllListeners();
    }

    public void AddOnSelect(UnityAction action)
    {
        select.AddListener(action);
    }

    public void RemoveOnSelect(UnityAction action)
    {
        select.RemoveListener(action);
    }

    public void AddOnDeselect(UnityAction action)
    {
        deselect.AddListener(action);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.buttonClick, this);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        pointEnter.Invoke();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        pointExit.Invoke();
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        select.Invoke();
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        deselect.Invoke();
    }

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        base.DoStateTransition(state, instant);
        foreach (ButtonExtensionProperty property in GetComponents<ButtonExtensionProperty>())
        {
            property.Transition((int)state);
        }
        foreach (ButtonExtraImageProperty extraImage in GetComponentsInChildren<ButtonExtraImageProperty>(true))
        {
            if (extraImage.enabled)
            {
                extraImage.Transition((int)state);
            }
        }
    }
}
