/*
 * Edits a save slot's name, or names a new save when the slot is empty. Init picks the slot and
 * callbacks and fills the field. Confirming either renames the existing data and calls the rename
 * callback, or asks SaveManager to create the slot and calls the new-data callback. On enable it
 * hooks the gamepad cancel and confirm actions, and under the Steam SDK it opens Steam's floating
 * gamepad keyboard when the field is selected. Update hides and disables the key hint signers
 * while that keyboard is open and restores them afterwards, and it keeps the static
 * KeySigner.inputing flag in step with field focus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Utils;
using Lean.Localization;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class SaveDataRenamePanel : BasePanel
{
    private int index;
    /// <summary>
    /// Null when the slot is empty, which decides whether Confirm renames or creates.
    /// </summary>
    private SaveData saveData;
    private TMP_InputField inputField;
    private Action<int> callback;
    private Action<int> newDataCallback;
    private TextMeshProUGUI inputID;
    private Callback<FloatingGamepadTextInputDismissed_t> m_FloatingGamepadTextInputDismissed;
    /// <summary>
    /// True from a successful floating keyboard open until the end-of-frame coroutine after the
    /// keyboard is dismissed.
    /// </summary>
    private bool deckInputing = false;
    private ButtonExtension confirmButton;
    private KeySigner confirm;
    private KeySigner cancel;
    /// <summary>
    /// The gamepad remembered when the floating keyboard opens. It is written back to
    /// UIControllerManager before focus and key hints are restored.
    /// </summary>
    private InputDevice lastDevice;

    protected override void Awake()
    {
        base.Awake();
        inputField = GetController<TMP_InputField>("Input");
        inputField.lineLimit = 4;
        inputID = GetController<TextMeshProUGUI>("InputID");
        confirmButton = GetController<ButtonExtension>("Confirm");
        confirm = confirmButton.GetComponent<KeySigner>();
        cancel = GetController<ButtonExtension>("CancelButton").GetComponent<KeySigner>();
    }

    public void Init(int index, Action<int> callback, Action<int> newData)
    {
        this.index = index;
        this.callback = callback;
        newDataCallback = newData;
        saveData = Singleton<SaveManager>.Instance().saveDataPack.saveDatas[index];
        if (saveData != null)
        {
            inputID.text = saveData.playerName;
            inputField.text = saveData.playerName;
        }
        else
        {
            // The default name for a new save is the Steam persona name when the Steam SDK check
            // passes, and otherwise SaveData_ plus the slot index, such as SaveData_2.
            if (!UtilsClass.CheckSteamSDK())
            {
                inputID.text = "SaveData_" + index;
                inputField.text = "SaveData_" + index;
                
            }
            else
            {
                inputID.text = SteamFriends.GetPersonaName();
                inputField.text = SteamFriends.GetPersonaName();
            }
        }
    }

    private void OnEnable()
    {
        if (Singleton<UIManager>.Instance().input != null)
        {
            // Both subscriptions are removed in OnDisable; the null checks skip them when
            // UIManager has no input.
            Singleton<UIManager>.Instance().input.actions["Cancel"].performed+=Cancel;
        }
        if (Singleton<UIManager>.Instance().input != null)
        {
            Singleton<UIManager>.Instance().input.actions["Player/EnterBattle/EndTurn/Refit"].performed+=Enter;
        }
        if (UtilsClass.CheckSteamSDK())
        {
            // The handle is kept so OnDisable can dispose it and end the registration.
            m_FloatingGamepadTextInputDismissed = Callback<FloatingGamepadTextInputDismissed_t>.Create(OnFloatingGamepadTextInputDismissed);
            deckInputing = false;
            inputField.onSelect.AddListener(Select);
        }
    }

    private void OnFloatingGamepadTextInputDismissed(FloatingGamepadTextInputDismissed_t callback)
    {
        uint length = 0;
        // The entered text goes into both the label and the field only if Steam reports success;
        // otherwise the field keeps its previous text.
        if (SteamUtils.GetEnteredGamepadTextInput(out string text, length))
        {
            inputID.text = text;
            inputField.text = text;
        }
        
        // The reset runs in a coroutine at the end of the frame. It then clears deckInputing and
        // moves selection to the confirm button.
        Singleton<MonoManager>.Instance().StartCoroutine(DismissedNextFrame());
    }

    IEnumerator DismissedNextFrame()
    {
        yield return StaticTool.waitForEndOfFrame;
        if (lastDevice != null)
        {
            Singleton<UIControllerManager>.Instance().lastDevice = lastDevice;
        }
        deckInputing = false;
        Singleton<UIControllerManager>.Instance().ReselectSelectable(confirmButton);
    }

    private void Select(String intput)
    {
        if (UtilsClass.CheckSteamSDK())
        {
            // Only a successful open sets deckInputing. If Steam does not open the keyboard, the
            // flag stays false and the hints stay active.
            if (SteamUtils.ShowFloatingGamepadTextInput(EFloatingGamepadTextInputMode.k_EFloatingGamepadTextInputModeModeSingleLine, 0, 0, 1280, 0))
            {
                deckInputing = true;
                if (Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
                {
                    lastDevice = Singleton<UIControllerManager>.Instance().lastDevice;
                }
            }
        }
    }

    private void OnDisable()
    {
        if (Singleton<UIManager>.Instance().input != null)
        {
            Singleton<UIManager>.Instance().input.actions["Cancel"].performed-=Cancel;
        }
        if (Singleton<UIManager>.Instance().input != null)
        {
            Singleton<UIManager>.Instance().input.actions["Player/EnterBattle/EndTurn/Refit"].performed-=Enter;
        }

        if (UtilsClass.CheckSteamSDK())
        {
            m_FloatingGamepadTextInputDismissed.Dispose();
            deckInputing = false;
            inputField.onSelect.RemoveListener(Select);
        }
    }

    private void Cancel(InputAction.CallbackContext callbackContext)
    {
        // Cancel only closes the panel while the field is focused and the last device was a
        // gamepad.
        if (inputField.isFocused && Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
        {
            Hide();
        }
    }

    private void Enter(InputAction.CallbackContext callbackContext)
    {
        
        // Uses the same gate as Cancel, then confirms before hiding.
        if (inputField.isFocused && Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
        {
            Confirm();
            Hide();
        }
    }

    private void Confirm()
    {
        // For existing data, only playerName changes here. The callback lets the caller redraw,
        // and SaveDataPanel redraws all slots.
        string newName = inputField.text;

        if (saveData != null)
        {
            saveData.playerName = newName;
            if (callback!=null)
            {
                callback(index);
            }
        }
        else
        {
            // The data is created before newDataCallback runs, so the caller already finds the
            // slot filled.
            Singleton<SaveManager>.Instance().CreateSaveData(index, newName);
            if (newDataCallback != null)
            {
                newDataCallback(index);
            }
        }
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "CancelButton")
        {
            Hide();
            return;
        }

        if (btnName == "Confirm")
        {
            Confirm();
            Hide();
            return;
        }
    }

    public override void Hide()
    {
        base.Hide();
        // Cleared here as well so the static flag is not left true after closing.
        KeySigner.inputing = false;
    }

    void Update()
    {
        // Recomputed every frame: true only while the field has focus and the panel is shown.
        if (inputField.isFocused && show)
        {
            KeySigner.inputing = true;
        }
        else
        {
            KeySigner.inputing = false;
        }

        // While the floating keyboard is open, the confirm and cancel signers have their icons
        // hidden and are disabled. Each change is applied only when the current state differs, so
        // nothing is reset every frame.
        if (deckInputing)
        {
            if (confirm.keySignerIcon.gameObject.activeSelf)
            {
                confirm.keySignerIcon.gameObject.SetActive(false);
            }
            if (cancel.keySignerIcon.gameObject.activeSelf)
            {
                cancel.keySignerIcon.gameObject.SetActive(false);
            }

            if (confirm.enabled)
            {
                confirm.enabled = false;
            }

            if (cancel.enabled)
            {
                cancel.enabled = false;
            }
        }
        else
        {
            if (!confirm.keySignerIcon.gameObject.activeSelf)
            {
                confirm.keySignerIcon.gameObject.SetActive(true);
            }
            if (!cancel.keySignerIcon.gameObject.activeSelf)
            {
                cancel.keySignerIcon.gameObject.SetActive(true);
            }

            // On re-enable, the remembered gamepad is restored before IconCheck runs.
            if (!confirm.enabled)
            {
                if (lastDevice != null)
                {
                    Singleton<UIControllerManager>.Instance().lastDevice = lastDevice;
                }
                confirm.enabled = true;
                confirm.IconCheck();
            }

            if (!cancel.enabled)
            {
                if (lastDevice != null)
                {
                    Singleton<UIControllerManager>.Instance().lastDevice = lastDevice;
                }
                cancel.enabled = true;
                cancel.IconCheck();
            }
        }
    }
}
