/*
 * Lets the player edit the name of one history entry in a single-line input field and hands the
 * result to a callback supplied by whoever opened the panel. Init fills the field and a localized
 * creation timestamp, and Show focuses the field. The confirm button, or the
 * "Player/EnterBattle/EndTurn/Refit" action on a gamepad, sends the text back before the panel
 * hides. When the Steam SDK check passes, selecting the field opens Steam's floating gamepad
 * keyboard, and its dismiss callback copies the typed text in and restores focus a frame later.
 * Update keeps the static KeySigner.inputing flag and the buttons' key icons in step with text
 * entry.
 */
using DG.Tweening;
using Lean.Localization;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Steamworks;
using Febucci.UI;

//由对局界面打开，用于进行历史记录的重命名
public class HistoryRenamePanel : BasePanel
{
    private TMP_InputField inputField;
    private System.Action<string> callback;
    public TextMeshProUGUI dataText;
    /// <summary>
    /// Steam callback handle created in OnEnable and disposed in OnDisable, so the dismiss handler
    /// is only registered while the panel is enabled.
    /// </summary>
    private Callback<FloatingGamepadTextInputDismissed_t> m_FloatingGamepadTextInputDismissed;
    /// <summary>
    /// Set when the floating keyboard opens and cleared at the end of the frame after it is
    /// dismissed; while it is set, Update hides the key hints and disables both KeySigners.
    /// </summary>
    private bool deckInputing;
    ButtonExtension confirmButton;
    KeySigner confirm,cancel;
    /// <summary>
    /// The gamepad that was last used when the floating keyboard opened; it is written back to
    /// UIControllerManager afterwards so the icons are drawn for that gamepad again.
    /// </summary>
    InputDevice lastDevice;
    protected override void Awake()
    {
        //自动绑定所有控件
        base.Awake();
        inputField = GetController<TMP_InputField>("Input");
        // Caps the name at 24 characters; longer input is cut off by the input field.
        inputField.characterLimit = 24;//设置输入上限
        confirmButton = GetController<ButtonExtension>("Confirm");
        confirm = confirmButton.GetComponent<KeySigner>();
        cancel = GetController<ButtonExtension>("CancelButton").GetComponent<KeySigner>();
    }

    public void Init(DirectoryInfo info, string currentName, System.Action<string> callback)
    {
        this.callback = callback;
        // The history directory's creation time, formatted as year/month/day and 24-hour time,
        // fills the first placeholder of the localized template.
        dataText.text = string.Format(LeanLocalization.GetTranslationText("HistoryPanel/DataTime"), info.CreationTime.ToString("yyyy/MM/dd HH:mm:ss"));
        TextMeshProUGUI textMeshProUGUI = GetController<TextMeshProUGUI>("InputID");
        // A null or empty name blanks both the label and the field, so no text is left over from
        // an earlier use of the panel.
        if (!string.IsNullOrEmpty(currentName))
        {
            textMeshProUGUI.text = currentName;
            inputField.text = currentName;
        }
        else
        {
            textMeshProUGUI.text = null;
            inputField.text = null;
        }
    }

    private void OnEnable()
    {
        //为玩家添加ESC作为回退的功能
        if (UIManager.Instance().input != null)
            UIManager.Instance().input.actions["Cancel"].performed += Cancel;
        // Each subscription made here is removed in OnDisable with the same handler; the null
        // check on input guards both.
        if (UIManager.Instance().input != null)
            UIManager.Instance().input.actions["Player/EnterBattle/EndTurn/Refit"].performed += Enter;
        if (Utils.UtilsClass.CheckSteamSDK())
        {
            m_FloatingGamepadTextInputDismissed = Callback<FloatingGamepadTextInputDismissed_t>.Create(OnFloatingGamepadTextInputDismissed);
            deckInputing = false;
            inputField.onSelect.AddListener(Select);
        }
    }

    /// <summary>
    /// The field is only overwritten when Steam reports success; otherwise the earlier text stays.
    /// </summary>
    private void OnFloatingGamepadTextInputDismissed(FloatingGamepadTextInputDismissed_t callback)
    {
        //以文本写入的方式输入
        string text;
        uint len = 0;
        if (SteamUtils.GetEnteredGamepadTextInput(out text, len))
        {
            inputField.text = text;
        }
        // A Unity coroutine belongs to the behaviour that starts it, so this one runs on
        // MonoManager's instance rather than on this panel.
        MonoManager.Instance().StartCoroutine(DismissedNextFrame());
    }

    private IEnumerator DismissedNextFrame()
    {
        // Waiting until the end of the frame keeps deckInputing set for this frame's Update; after
        // that the stored gamepad is restored and the confirm button is reselected.
        yield return StaticTool.waitForEndOfFrame;
        if (lastDevice != null)
            UIControllerManager.Instance().lastDevice = lastDevice;
        deckInputing = false;
        UIControllerManager.Instance().ReselectSelectable(confirmButton);
    }

    private void Select(string intput)
    {
        if (Utils.UtilsClass.CheckSteamSDK())
        {
            // Asks Steam for a single-line floating keyboard; the flag and the device are recorded
            // only if Steam reports that it was shown.
            if (SteamUtils.ShowFloatingGamepadTextInput(EFloatingGamepadTextInputMode.k_EFloatingGamepadTextInputModeModeSingleLine, 0, 0, 1280, 0))
            {
                deckInputing = true;
                // Only a gamepad is remembered; with any other device, lastDevice keeps its
                // earlier value.
                if (UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Gamepad)
                    lastDevice = UIControllerManager.Instance().lastDevice;
            }
        }
    }

    private void OnDisable() 
    { 
        if(UIManager.Instance().input != null)
            UIManager.Instance().input.actions["Cancel"].performed -= Cancel;
        if (UIManager.Instance().input != null)
            UIManager.Instance().input.actions["Player/EnterBattle/EndTurn/Refit"].performed -= Enter;
        if (Utils.UtilsClass.CheckSteamSDK())
        {
            m_FloatingGamepadTextInputDismissed.Dispose();
            deckInputing = false;
            inputField.onSelect.RemoveListener(Select);
        }
    }

    private void Cancel(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        // Acts only while the field has focus and a gamepad was the last device; other input uses
        // the buttons handled in OnClick.
        if (inputField.isFocused && UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Gamepad)
            Hide();
    }

    private void Enter(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        if (inputField.isFocused && UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Gamepad)
        {
            // Confirm runs before Hide, so the callback receives the field's text while the panel
            // is still shown.
            Confirm(); Hide();
        }
    }

    public override void Show()
    {
        base.Show();
        // Focuses the input field as soon as the panel appears.
        inputField.Select();
    }

    void Confirm()
    {
        // Does nothing when no callback was given; the text is passed on unchanged, empty string
        // included.
        if (callback != null)
            callback(inputField.text);
    }

    protected override void OnClick(string btnName)
    {
        //根据按下按钮的名字进行对应操作
        switch (btnName)
        {
            case "CancelButton":
                Hide();
                break;
            case "Confirm":
                Confirm();
                Hide();
                break;
            default: break;
        }
    }



    public override void Hide()
    {
        base.Hide();
        // Clears the shared flag at once instead of leaving it to Update.
        KeySigner.inputing = false;
    }

    void Update()
    {
        // KeySigner.inputing is static, so this panel's focus state is seen by every KeySigner;
        // show comes from BasePanel.
        if (inputField.isFocused && show)
        {
            KeySigner.inputing = true;
        }
        else
        { KeySigner.inputing = false; }

        // Each change below is guarded by a state check, so icons and components are only toggled
        // when their state actually differs.
        if (deckInputing)
        { 
            //干掉提示，顺便关掉按钮
            if(confirm.keySignerIcon.gameObject.activeSelf)
                confirm.keySignerIcon.gameObject.SetActive(false);
            if (cancel.keySignerIcon.gameObject.activeSelf)
                cancel.keySignerIcon.gameObject.SetActive(false);
            if (confirm.enabled)
                confirm.enabled = false;
            if (cancel.enabled)
                cancel.enabled = false;
        }
        else
        {
            //启动提示
            if (!confirm.keySignerIcon.gameObject.activeSelf)
                confirm.keySignerIcon.gameObject.SetActive(true);
            if (!cancel.keySignerIcon.gameObject.activeSelf)
                cancel.keySignerIcon.gameObject.SetActive(true);
            // The stored gamepad is restored before IconCheck, so the icons are rebuilt for that
            // device.
            if (!confirm.enabled)
            {
                if (lastDevice != null)
                    UIControllerManager.Instance().lastDevice = lastDevice;
                confirm.enabled = true;
                confirm.IconCheck();
            }
            if (!cancel.enabled)
            {
                if (lastDevice != null)
                    UIControllerManager.Instance().lastDevice = lastDevice;
                cancel.enabled = true;
                cancel.IconCheck();
            }
        }
    }
}
