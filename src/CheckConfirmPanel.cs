/*
 * A confirm or cancel dialog. Init stores the text, the callbacks, whether a cancel button shows
 * and whether a "not again" toggle shows. Show then either displays the dialog or skips it, hiding
 * the panel and running the confirm callback at once. Clicking a button hides the panel and runs
 * the matching callback, and a ticked toggle adds the text to a skip list that later Show calls
 * consult. Init must come before Show, because Show reads the flags and text that Init sets.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Linq;
using TMPro;
using Lean.Localization;

public class CheckConfirmPanel : BasePanel
{
    bool hasCancel = true;

    System.Action callback;
    System.Action cancelCallback;
    Button cancel;
    Button confirm;
    TextMeshProUGUI info;
    /// <summary>
    /// Displayed texts that should be skipped. Matching is by exact string, so the same prompt in
    /// another language counts as a different entry.
    /// </summary>
    List<string> notNotList = new List<string>();

    /// <summary>
    /// confirmPos is the confirm button's position with cancel visible. zeroPos keeps its height
    /// but moves it to x = 0 for single-button dialogs.
    /// </summary>
    Vector3 zeroPos;
    Vector3 confirmPos;

    Toggle toggle;
    bool toggleTrigger;

    public void Init(string translatedInfo,System.Action callback,bool hasCancel=true,System.Action cancelCallback=null,bool hasNotAgain=false)
    {
        this.callback = callback;
        this.cancelCallback = cancelCallback;
        info.text = translatedInfo;
        this.hasCancel = hasCancel;
        if (hasNotAgain)
        {
            toggle.gameObject.SetActive(true);
            // The tick is cleared so a choice made in an earlier dialog does not carry over.
            toggleTrigger = false;
            // Changing the toggle without notifying keeps OnValueChanged from firing and rewriting
            // toggleTrigger.
            toggle.SetIsOnWithoutNotify(false);
        }
        else
        {
            toggle.gameObject.SetActive(false);
            toggleTrigger = false;
        }
    }

    public override void ClearData()
    {
        base.ClearData();
        notNotList.Clear();
    }

    public override void ShowAnim()
    {
        base.ShowAnim();
    }

    protected override void Awake()
    {
        base.Awake();
        cancel = GetController<Button>("CancelButton");
        confirm = GetController<Button>("Confirm");
        info = GetController<TextMeshProUGUI>("Info");
        toggle = GetController<ToggleExtension>("NotAgainToggle");

        confirmPos = confirm.transform.localPosition;
        zeroPos = new Vector3(0, confirmPos.y, 0);
    }

    public override void Show()
    {
        // && binds tighter than ||, so this reads as (double check off AND cancellable) OR text
        // listed. A dialog with no cancel button therefore still shows when double checks are off.
        if(!Define.systemValue.doubleCheck&&hasCancel||notNotList.Contains(info.text))
        {
            Hide();
            callback?.Invoke();
            return;
        }
        
        base.Show();

        if(hasCancel)
        {
            cancel.gameObject.SetActive(true);
            confirm.transform.localPosition = confirmPos;
        }    
        else
        {
            cancel.gameObject.SetActive(false);
            confirm.transform.localPosition = zeroPos;
        }

        if (toggle.gameObject.activeSelf)
        {
            // The toggle may have just been activated, so its layout is rebuilt now to get correct
            // sizes on the first shown frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(toggle.GetComponent<RectTransform>());
        }
    }

    protected override void OnClick(string btnName)
    {
        if(btnName == "CancelButton")
        {
            Hide();
            cancelCallback?.Invoke();
            // Both buttons record the text, so a ticked toggle suppresses the prompt whichever
            // answer was chosen.
            if(toggleTrigger)
            {
                notNotList.Add(info.text);
            }
        }
        else if(btnName == "Confirm")
        {
            Hide();
            callback?.Invoke();
            if (toggleTrigger)
            {
                notNotList.Add(info.text);
            }
        }
    }

    protected override void OnValueChanged(string toggleName, bool value)
    {
        if (toggleName == "NotAgainToggle")
        {
            toggleTrigger = value;
        }
    }
}
