using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A control that only hovers and selects (tags, icons, cells). Pointer enter/exit and
/// select/deselect take listeners in code, as on ButtonExtension. Each state change tints a
/// SelectableExtensionProperty's text and the enabled SelectableExtraImageProperty images under it.
/// </summary>
public class SelectableExtension : Selectable
{
    private UnityEvent pointEnter = new UnityEvent();

    private UnityEvent pointExit = new UnityEvent();

    private UnityEvent select = new UnityEvent();

    private UnityEvent deselect = new UnityEvent();

    public void AddPointEnter(UnityAction action)
    {
        pointEnter.AddListener(action);
    }

    public void AddPointExit(UnityAction action)
    {
        pointExit.AddListener(action);
    }

    public void AddOnSelect(UnityAction action)
    {
        select.AddListener(action);
    }

    public void AddDeselect(UnityAction action)
    {
        deselect.AddListener(action);
    }

    /// <summary>
    /// The description the control's HoverTipsProperty shows: a localization key, or finished text
    /// when translated is true.
    /// </summary>
    public void SetDes(string des, bool translated)
    {
        GetComponent<HoverTipsProperty>().SetDes(des, translated);
    }

    /// <summary>
    /// Shows a state as if the pointer or selection had caused it (0 normal, 1 highlighted,
    /// 2 pressed, 3 selected, 4 disabled), so a linked control can light this one up. No
    /// listener is raised.
    /// </summary>
    public void DoTransition(int state)
    {
        DoStateTransition((SelectionState)state, false);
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
        foreach (SelectableExtensionProperty property in GetComponents<SelectableExtensionProperty>())
        {
            property.Transition((int)state);
        }
        foreach (SelectableExtraImageProperty extraImage in GetComponentsInChildren<SelectableExtraImageProperty>(true))
        {
            if (extraImage.enabled)
            {
                extraImage.Transition((int)state);
            }
        }
    }
}
