/*
 * Shows the options of a BattleChoiceGroup on a fixed row of BattleChoiceButtons. Init checks
 * every option and keeps those that pass: a weighted random subset of randomNum when randomNum is
 * not -1, otherwise all of them in list order. It then notifies the options and listeners and
 * fills the buttons in order. If nothing can be shown, Error drops the group, shows a notice and
 * advances to the next group, and Show then closes the panel. The static on flag is true while the
 * panel is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Lean.Localization;
using DG.Tweening;
using Utils;
using UnityEngine.InputSystem;

public class BattleChoicePanel : BasePanel
{
    public UIAAHideController optionsContent;
    public TextMeshProUGUI showhidetext;
    public Transform hideButtonTransfrom;
    /// <summary>
    /// Options that passed their check and were picked for display, in button order.
    /// </summary>
    List<BattleChoiceOption> valuedOptions = new List<BattleChoiceOption>();

    public BattleChoiceButton[] buttons;

    TextMeshProUGUI head;

    public BattleChoiceGroup currentGroup;
    /// <summary>
    /// True when at least one button accepted an option during the last Init.
    /// </summary>
    bool check;
    public static bool on;

    protected override void Awake()
    {
        base.Awake();
        if (head == null)
            head = GetController<TextMeshProUGUI>("HeadText");
        showhidetext.text = LeanLocalization.GetTranslationText("BCO/Hide");
    }

    public void Init(BattleChoiceGroup battleChoiceGroup)
    {
        currentGroup = battleChoiceGroup;
        foreach (var o in currentGroup.options)
        {
            // CheckOption must run first, because the filtering below reads each option's check
            // flag.
            o.CheckOption();
        }
        valuedOptions.Clear();

        //重新装入与排序
        if (currentGroup.randomNum != -1)
        {
            Dictionary<BattleChoiceOption, int> checkedOption = new();
            foreach(var op in currentGroup.options)
            {
                if (op.check)
                {
                    // Each checked option is entered with its weight. Dictionary.Add throws if the
                    // same option object appears twice in the group.
                    checkedOption.Add(op, op.weight);
                }
            }

            // Picks randomNum options by weight, using a key string built from this class's name.
            valuedOptions = UtilsClass.CaculateWeight(checkedOption, currentGroup.randomNum, "key_" + GetType().Name);
        }
        else
        {
            foreach (var option in currentGroup.options)
            {
                if (option.check)
                {
                    valuedOptions.Add(option);
                }
            }
        }

        // No unit is tracked by the freshly filled buttons, so a click will not raise pointExit
        // for a unit left from an earlier choice.
        BattleChoiceButton.currentUnit = null;

        if(valuedOptions.Count == 0)
        {
            Error();
            return;
        }
        foreach (var o in valuedOptions)
        {
            o.OnOptionInit();
        }
        Singleton<EventCenter>.Instance().EventTrigger(EventName.battleChoiceInited, valuedOptions);

        // Every button is cleared first, so buttons past the new option count stay hidden. Options
        // beyond buttons.Length are never shown.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].Clear();
        }

        check = false;

        for (int i = 0; i < valuedOptions.Count; i++)
        {
            if(i >= buttons.Length)
            {
                break;
            }
            if (buttons[i].Refresh(valuedOptions[i], i))
            {
                check = true;
            }
        }

        RefreshHideButtonPos();

        // If options survived filtering but every Refresh refused them, the group is still treated
        // as unshowable.
        if (!check)
        {
            Error();
        }
    }

    public override void Show()
    {
        base.Show();
        on = true;
        // currentGroup is null after Error, so the panel closes instead of showing an empty row.
        if (currentGroup == null)
        {
            Hide();
            return;
        }
        // With a gamepad, the first active button is selected on the next frame.
        if(Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
        {
            foreach(var button in buttons)
            {
                if (button.gameObject.activeSelf)
                {
                    Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(button.button);
                    return;
                }
            }
        }
    }

    void Error()
    {
        currentGroup = null;
        Singleton<UIManager>.Instance().ShowTips("BCO/NoticeTitle", "BCO/NoticeDes");

        // Advancing here lets the battle continue even though this group offered nothing.
        BattleChoiceGroup.Next();
    }

    void RefreshHideButtonPos()
    {
        int childCount = 0;
        foreach(var button in buttons)
        {
            if (button.gameObject.activeSelf)
                childCount++;
        }

        // Places the hide button just past the last visible choice at 10 plus 155 per active
        // button, so three buttons give x = 475.
        float offset = 10 + 155 * childCount;
        hideButtonTransfrom.localPosition = new Vector3(offset, hideButtonTransfrom.localPosition.y, hideButtonTransfrom.localPosition.z);
    }

    protected override void OnClick(string btnName)
    {
        switch (btnName)
        {
            case "HideButton":
                // Folding the options dims the panel to 0.75 alpha, and the label switches to the
                // text for the opposite action.
                if (optionsContent.gameObject.activeSelf)
                {
                    optionsContent.Hide();
                    canvasGroup.alpha = 0.75f;
                    showhidetext.text = LeanLocalization.GetTranslationText("BCO/Show");
                }
                else
                {
                    optionsContent.Show();
                    canvasGroup.alpha = 1f;
                    showhidetext.text = LeanLocalization.GetTranslationText("BCO/Hide");
                }
                break;
        }
    }

    public override void Hide()
    {
        base.Hide();
        on = false;
        Singleton<RangeEffectManager>.Instance().ClearRangeEffect();
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        if (Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
        {
            Singleton<MonoManager>.Instance().StartCoroutine(Singleton<UIControllerManager>.Instance().SelectRightestEnergyNextNextFrameHandle());
        }
    }

    public override void ClearData()
    {
        base.ClearData();
        on = false;
    }
}
