/*
 * A click on this hover element invokes the onClick of the nearest parent Button, then runs the
 * same handling as a pointer exit.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using Utils;

public class TagHover : BaseHover
{
    protected override void Awake()
    {
        base.Awake();
        UtilsClass.SetEventTrigger(EventTriggerType.PointerClick, eventTrigger, OnButtonClick);
    }

    void OnButtonClick(BaseEventData baseEventData)
    {
        var button = GetComponentInParent<Button>();
        if (button != null)
        {
            button.onClick.Invoke();
            OnPointExit(baseEventData);
        }
    }
}
