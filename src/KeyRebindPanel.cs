using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The key page of the settings: one button an input action, named after it and showing its key.
/// Clicking one waits for the new key; every change is kept in PlayerPrefs "rebinds", where
/// UIControllerManager loads them from at start.
/// </summary>
public class KeyRebindPanel : BasePanel
{
    private InputActionRebindingExtensions.RebindingOperation rebinding;

    public override void Show()
    {
        base.Show();
        Refresh();
    }

    public override void Hide()
    {
        rebinding?.Cancel();
        base.Hide();
    }

    protected override void OnClick(string btnName)
    {
        InputAction action = Singleton<UIManager>.Instance().input.actions.FindAction(btnName);
        if (action == null)
        {
            return;
        }
        rebinding?.Cancel();
        action.Disable();
        rebinding = action.PerformInteractiveRebinding().OnComplete(operation => EndRebind(action)).OnCancel(operation => EndRebind(action)).Start();
    }

    private void EndRebind(InputAction action)
    {
        rebinding.Dispose();
        rebinding = null;
        action.Enable();
        Save();
        Refresh();
    }

    /// <summary>Puts every key back to its default.</summary>
    public void ResetKey()
    {
        Singleton<UIManager>.Instance().input.actions.RemoveAllBindingOverrides();
        Save();
        Refresh();
    }

    private static void Save()
    {
        PlayerPrefs.SetString("rebinds", Singleton<UIManager>.Instance().input.actions.SaveBindingOverridesAsJson());
        PlayerPrefs.Save();
    }

    private void Refresh()
    {
        foreach (Button button in GetComponentsInChildren<Button>(true))
        {
            InputAction action = Singleton<UIManager>.Instance().input.actions.FindAction(button.name);
            if (action != null)
            {
                button.GetComponentInChildren<TextMeshProUGUI>().text = action.GetBindingDisplayString();
            }
        }
    }
}
