/*
 * Swaps a localized text's translation key to its '_gamepad' variant while the last used device is
 * a gamepad, and back otherwise. The check is repeated after every performed input action. On
 * mobile every step is skipped. GetText applies the same rule to keys used from code.
 */
using UnityEngine.InputSystem;
using Lean.Localization;
using UnityEngine;
using Febucci.UI;

public class LeanGamepad : MonoBehaviour
{
    private string gamepadString;
    private string initString;
    private LeanLocalizedTextMeshProUGUI lean;

    void Awake()
    {
        if (Define.mobile) return;
        lean = GetComponent<LeanLocalizedTextMeshProUGUI>();

	    initString = lean.TranslationName;
        // Both keys come from the key set in the editor, so Refresh overwrites any later change to
        // TranslationName.
        gamepadString = lean.TranslationName + "_gamepad";
        Refresh();
    }

    private void OnEnable()
    {
        if (Define.mobile) return;
	    InputSystem.onActionChange += Change;
    }

    private void OnDisable()
    {
        if (Define.mobile) return;
	    InputSystem.onActionChange -= Change;
    }

    private void Change(object obj,InputActionChange change)
    {
        // Every performed action rechecks the last device, so the label switches as soon as
        // another device is used.
        if (change == InputActionChange.ActionPerformed)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
        {
            lean.TranslationName = gamepadString;
        }
        else
        {
            lean.TranslationName = initString;
        }
    }
    
    /// <summary>
    /// Applies the same rule to text built in code: key K becomes K_gamepad when the last device is
    /// a gamepad; on mobile K is returned unchanged.
    /// </summary>
    public static string GetText(string translationName)
    {
        if (Define.mobile) return translationName;
        if (Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
        {
            return translationName + "_gamepad";
        }
        else
        {
            return translationName;
        }
    }
}
