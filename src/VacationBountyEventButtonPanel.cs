using System;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;

/// <summary>
/// One bounty event in the inventory's bounty list: its name, lit by highlightFrame when newly
/// added. Clicking an unfinished one starts it; its options mark it finished.
/// </summary>
public class VacationBountyEventButtonPanel : BasePanel
{
    [NonSerialized]
    public BountyEventProcess eventProcess;
    public ButtonExtension buttonExtension;
    public TextMeshProUGUI nameText;
    /// <summary>Lit by BountyEventPanel.Refresh on the event just added, until clicked.</summary>
    public GameObject highlightFrame;

    protected override void Awake()
    {
        base.Awake();
        buttonExtension.AddOnClick(Click);
    }

    public void Init(BountyEventProcess eventProcess)
    {
        this.eventProcess = eventProcess;
        highlightFrame.SetActive(false);
        DataEncounterEvents data = DataEncounterEventsManager.Instance().GetDataByID(eventProcess.id);
        nameText.text = data == null ? eventProcess.id.ToString() : LeanLocalization.GetTranslationText(data.Name);
        buttonExtension.interactable = !eventProcess.finished;
    }

    /// <summary>Remembers which bounty event runs (its options finish it), tells the skills and opens it.</summary>
    private void Click()
    {
        highlightFrame.SetActive(false);
        if (eventProcess == null || eventProcess.finished)
        {
            return;
        }
        Singleton<WantedManager>.Instance().wantedProcess.currentBountyEvents = eventProcess.id;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.eventBountyStart, eventProcess.id);
        EncounterEvent.Event(eventProcess.id);
    }
}
