using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's toggle: a Toggle whose pointer enter/exit and select/deselect take listeners in code,
/// as on ButtonExtension. Value changes go to onValueChanged as on any Toggle.
/// </summary>
public class ToggleExtension : Toggle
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
}
