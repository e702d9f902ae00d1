/*
 * Swaps a HoverTipsProperty description between its original text and the same text with
 * "_gamepad" appended, depending on whether a gamepad was the last device used. The choice is
 * rechecked after every performed input action, and when Define.mobile is set the component never
 * subscribes.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class HoverTipsGamepad : MonoBehaviour
{
    string gamepadString;
    string initString;
    HoverTipsProperty hover;
    private void Awake()
    {
        hover = GetComponent<HoverTipsProperty>();
        initString = hover.des;
        gamepadString = hover.des + "_gamepad";
    }
    private void OnEnable()
    {
        if (Define.mobile)
            return;
        InputSystem.onActionChange += Change;
    }
    private void OnDisable()
    {
        if (Define.mobile)
            return;
        InputSystem.onActionChange -= Change;
    }
    void Change(object obj, InputActionChange change)
    {
        if (change == InputActionChange.ActionPerformed)
            Refresh();
    }
    void Refresh()
    {
        if (UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Gamepad)
        {
            hover.SetDes(gamepadString);
        }
        else 
        {
            hover.SetDes(initString);
        }
    }
}
