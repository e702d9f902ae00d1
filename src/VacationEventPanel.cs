/*
 * Runs the vacation step between wanted targets. Init sets or restores the day budget and lays out
 * the event map through VacationMapPanel. Show and Hide subscribe and unsubscribe the day and coin
 * listeners that redraw the counter. The Continue button ends the vacation and moves on to the
 * next wanted search or to a phase-change panel. Days live in WantedManager's
 * wantedProcess.currentDays, which DaysSpend draws down and can top up with coins. The static
 * onVacation flag is raised by Init and Refresh and lowered by ClearData and Continue, so other
 * code can read it without a panel reference.
 */
using System;
using System.Collections.Generic;
using Lean.Localization;
using Mods;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;

public class VacationEventPanel : BasePanel
{
    public Transform baseContent;
    public TextMeshProUGUI title;
    public VacationMapPanel vacationMapPanel;
    public ImageEffect continueEffect;
    public Button refreshButton;
    /// <summary>
    /// Legend objects handed to VacationMapPanel, which indexes them by tag value and switches on
    /// the entry for each tag it displays.
    /// </summary>
    public List<GameObject> infos = new List<GameObject>();
    /// <summary>
    /// Filled by endVacationCheck listeners when Continue is pressed; each callback returns a
    /// localization key to warn the player, or null to let the vacation end.
    /// </summary>
    public List<Func<string>> endCheck = new List<Func<string>>();
    public static bool onVacation = false;
    public UIAAHideController hideController;
    private EventGroup eventGroup;
    /// <summary>
    /// With fistSet true a new vacation starts and adds setDays plus the global and custom-mod
    /// extras to currentDays; with false a saved vacation is restored by assigning setDays
    /// outright. Example: setDays 5, vacationDaysExtra 1 and mod vacationDays 2 add 8 days on a
    /// first set.
    /// </summary>
    public void Init(EventGroup eventGroup, int setDays, bool fistSet)
    {
        this.eventGroup = eventGroup;
        endCheck.Clear();
        if (fistSet)
        {
            // An empty event group skips the vacation: the panel hides and play moves on the same
            // way Continue does, without touching days.
            if (eventGroup.events.Count == 0)
            {
                HideImmediately();
                WantedProcess wantedProcess = Singleton<WantedManager>.Instance().wantedProcess;
                if (wantedProcess.wantedPhases.IsCurrentEndOfBigPhases())
                {
                    Singleton<UIManager>.Instance().ShowPanel<WantedProcessChangePanel>(FilePath.wantedProcessChangePanel, UI_Layer.System);
                }
                else
                {
                    Singleton<WantedManager>.Instance().SearchWanted();
                }
                return;
            }
            Singleton<WantedManager>.Instance().wantedProcess.currentDays += setDays + Define.defineValue.vacationDaysExtra;
            if (Singleton<WantedManager>.Instance().wantedProcess.isCusMod && Singleton<WantedManager>.Instance().wantedProcess.cusMod.vacationDays != 0)
            {
                Singleton<WantedManager>.Instance().wantedProcess.currentDays += Singleton<WantedManager>.Instance().wantedProcess.cusMod.vacationDays;
            }
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.currentDays = setDays;
        }
        if (title == null)
        {
            title = GetController<TextMeshProUGUI>("DaysText");
        }
        // Must run before RefreshDays, which reads the buttons this call binds to events.
        vacationMapPanel.Init(infos, eventGroup, fistSet);
        // A restore only redraws the counter, while a fresh start announces the vacation and saves
        // at once so the added days persist.
        if (!fistSet)
        {
            RefreshDays();
        }
        else
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.startVacation);
            Singleton<SaveManager>.Instance().Save();
        }
        onVacation = true;
        RefreshRefreshButton();
    }

    /// <summary>
    /// Rebuilds the map for a rerolled event group without changing days, then saves.
    /// </summary>
    public void Refresh(EventGroup eventGroup)
    {
        RefreshRefreshButton();
        vacationMapPanel.Refresh(infos, eventGroup);
        onVacation = true;
        RefreshDays();
        Singleton<SaveManager>.Instance().Save();
    }
    public override void ClearData()
    {
        base.ClearData();
        onVacation = false;
    }
    /// <summary>
    /// Every subscription here is mirrored in Hide under the same vacationCoinToDaysRate condition,
    /// so each add has a matching remove.
    /// </summary>
    public override void Show()
    {
        if (eventGroup.events.Count == 0)
        {
            HideImmediately();
            return;
        }
        base.Show();
        RefreshDays();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.daysSpend, RefreshDays);
        // Coins only affect days when a conversion rate exists, so coin changes redraw the counter
        // only then.
        if (Define.defineValue.vacationCoinToDaysRate != 0)
        {
            Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.addCoin, RefreshDays);
            Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.costCoin, RefreshDays);
        }
        RefreshRefreshButton();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.vacationShow);
    }

    /// <summary>
    /// The reroll button is visible only while the global vacationRefresh flag is set; using it
    /// clears the flag.
    /// </summary>
    public void RefreshRefreshButton()
    {
        if (Define.defineValue.vacationRefresh)
        {
            refreshButton.gameObject.SetActive(true);
        }
        else
        {
            refreshButton.gameObject.SetActive(false);
        }
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.daysSpend, RefreshDays);
        if (Define.defineValue.vacationCoinToDaysRate != 0)
        {
            Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.addCoin, RefreshDays);
            Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.costCoin, RefreshDays);
        }
        hideController.Hide();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.vacationHide);
    }

    /// <summary>
    /// Adapter matching the int-argument signature of the addCoin and costCoin events; the amount
    /// is ignored.
    /// </summary>
    private void RefreshDays(int add)
    {
        RefreshDays();
    }
    /// <summary>
    /// The title takes the zero color and the continue effect lights up when currentDays is zero or
    /// below, or below the cheapest unfinished event. Example: 3 days with the cheapest event
    /// needing 5 gives the zero color and an active continue effect.
    /// </summary>
    public void RefreshDays()
    {
        if (title == null)
        {
            title = GetController<TextMeshProUGUI>("DaysText");
        }
        if (Singleton<WantedManager>.Instance().wantedProcess.currentDays > 0 && Singleton<WantedManager>.Instance().wantedProcess.currentDays >= GetEventsLowestDays())
        {
            title.text = string.Format(LeanLocalization.GetTranslationText("VacationEventPanel/Title"), RareColor.GetColorForm(RareColor.DaysTitleColorString) + Singleton<WantedManager>.Instance().wantedProcess.currentDays.ToString() + RareColor.colorForm_3);
            continueEffect.enabled = false;
        }
        else
        {
            title.text = string.Format(LeanLocalization.GetTranslationText("VacationEventPanel/Title"), RareColor.GetColorForm(RareColor.DaysTitleZeroColorString) + Singleton<WantedManager>.Instance().wantedProcess.currentDays.ToString() + RareColor.colorForm_3);
            continueEffect.enabled = true;
        }
        // Unfinished buttons refresh their own day display; finished ones that are still active
        // get hidden here.
        if (vacationMapPanel != null)
        {
            foreach (VacationButtonPanel buttons in vacationMapPanel.showButtons)
            {
                if (buttons.eventGroupItem != null && !buttons.eventGroupItem.finished)
                {
                    buttons.RefreshDays();
                }
                else if (buttons.gameObject.activeSelf && buttons.eventGroupItem != null && buttons.eventGroupItem.finished)
                {
                    buttons.hideController.Hide();
                    Debug.Log("Event Not Hide Save Trigger");
                }
            }
        }
    }
    /// <summary>
    /// Scans every pooled button, not only shown ones, skipping unbound and finished events. With
    /// no unfinished event it returns 100, so RefreshDays uses the zero color unless currentDays is
    /// at least 100.
    /// </summary>
    public int GetEventsLowestDays()
    {
        int lowest = 100;
        foreach (VacationButtonPanel buttons in vacationMapPanel.buttons)
        {
            if (buttons.eventGroupItem != null && !buttons.eventGroupItem.finished)
            {
                int days = VacationButtonPanel.GetDataDays(buttons.eventGroupItem);
                if (days < lowest)
                {
                    lowest = days;
                }
            }
        }
        return lowest;
    }
    protected override void OnClick(string btnName)
    {
        if (btnName == "Continue")
        {
            // If any active event is still within the remaining days and days are not carried
            // over, the player is asked to confirm before leaving them unused.
            int currentDays = Singleton<WantedManager>.Instance().wantedProcess.currentDays;
            foreach (VacationButtonPanel buttons in vacationMapPanel.buttons)
            {
                if (buttons.gameObject.activeInHierarchy && buttons.eventGroupItem != null && VacationButtonPanel.GetDataDays(buttons.eventGroupItem) <= currentDays && !Define.defineValue.vacationDaysSave)
                {
                    Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
                    {
                        panel.Init(LeanLocalization.GetTranslationText("VacationEventPanel/StillHaveDays"), Continue);
                    });
                    return;
                }
            }
            // Cleared before the trigger so only callbacks from this check run; the first non-null
            // key stops the loop and asks for confirmation, and later callbacks are not evaluated.
            endCheck.Clear();
            Singleton<EventCenter>.Instance().EventTrigger<List<Func<string>>>(EventName.endVacationCheck, endCheck);
            if (endCheck.Count > 0)
            {
                for (int i = 0; i < endCheck.Count; i++)
                {
                    string text = endCheck[i]();
                    if (text != null)
                    {
                        Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
                        {
                            panel.Init(LeanLocalization.GetTranslationText(text), Continue, true);
                        });
                        return;
                    }
                }
            }
            Continue();
        }
        else if (btnName == "RefreshButton")
        {
            // Rerolls the group for the current wanted target's phase. When advance_finalhideboss
            // is on and the old group held event id 1000, that event is added to the new group
            // with fixed arguments so the reroll keeps it.
            EventGroup eventGroup = Singleton<WantedManager>.Instance().RandomEvents(Singleton<WantedManager>.Instance().wantedProcess.currentWanted.eventGroupPhase);
            if (Singleton<WantedManager>.Instance().wantedProcess.processAdvance != null && Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_finalhideboss)
            {
                foreach (EventGroupItem eventGroupItem in Singleton<WantedManager>.Instance().wantedProcess.currentWanted.eventGroup.events)
                {
                    if (eventGroupItem.id == 1000)
                    {
                        eventGroup.events.Add(new EventGroupItem(1000, 2, false, 14));
                        break;
                    }
                }
            }
            Singleton<WantedManager>.Instance().wantedProcess.currentWanted.eventGroup = eventGroup;
            // Clearing the flag makes Refresh's RefreshRefreshButton hide the button, allowing one
            // reroll per flag.
            Define.defineValue.vacationRefresh = false;
            Refresh(eventGroup);
        }
    }

    /// <summary>
    /// endVacation is raised before days are cleared; with vacationDaysSave on, leftover days stay
    /// in currentDays.
    /// </summary>
    void Continue()
    {
        Hide();
        onVacation = false;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.endVacation);
        if (!Define.defineValue.vacationDaysSave)
            Singleton<WantedManager>.Instance().wantedProcess.currentDays = 0;
        Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "Wanted", 0f, null, 6);
        WantedProcess wantedProcess = Singleton<WantedManager>.Instance().wantedProcess;
        if (wantedProcess.wantedPhases.IsCurrentEndOfBigPhases())
        {
            Singleton<UIManager>.Instance().ShowPanel<WantedProcessChangePanel>(FilePath.wantedProcessChangePanel, UI_Layer.System);
        }
        else
        {
            Singleton<WantedManager>.Instance().SearchWanted();
        }
    }

    /// <summary>
    /// Pays spend days when enough remain, raises daysSpend and reports success. Otherwise, with a
    /// coin rate, the shortfall is priced in coins behind a confirmation panel, and accepting takes
    /// the remaining days and the coins. Example: 3 days, spend 5, rate 10 gives left 2 and cost
    /// 20, and currentDays drops by 3 to 0.
    /// </summary>
    public static void DaysSpend(int spend, Action<bool> action)
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.currentDays >= spend)
        {
            Singleton<WantedManager>.Instance().wantedProcess.currentDays -= spend;
            Singleton<EventCenter>.Instance().EventTrigger(EventName.daysSpend);
            action(true);
        }
        else if (Define.defineValue.vacationCoinToDaysRate != 0)
        {
            int left = spend;
            // Days at zero or below count as none, so the whole spend is priced in coins and
            // currentDays is unchanged on accept.
            if (Singleton<WantedManager>.Instance().wantedProcess.currentDays > 0)
            {
                left = spend - Singleton<WantedManager>.Instance().wantedProcess.currentDays;
            }
            int costCoin = left * Define.defineValue.vacationCoinToDaysRate;
            // creditCard lets the purchase proceed even when starCoin is short. If neither holds,
            // no panel is shown and action is not called.
            if (costCoin <= Singleton<WantedManager>.Instance().wantedProcess.starCoin || Define.defineValue.creditCard)
            {
                Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
                {
                    panel.Init(string.Format(LeanLocalization.GetTranslationText("Talent/DayDreamer"), costCoin, left), () =>
                    {
                        Singleton<WantedManager>.Instance().wantedProcess.currentDays -= spend - left;
                        Singleton<WantedManager>.Instance().wantedProcess.CostCoin(costCoin);
                        action(true);
                    });
                });
            }
        }
        else
        {
            action(false);
        }
    }
}
