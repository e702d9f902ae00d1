/*
 * Records which options of an encounter event have been chosen, so that those options are hidden
 * when the event is shown again. OnEventStart stores the current event ID as a talent global
 * value, and OnOption adds each chosen option's order to a list keyed "talentID|eventID".
 * OptionsInited hides the recorded options, and SaveOver decides after each save whether to fire
 * another event or reset. count acts as a state: 1 after a choice that leaves other substantive
 * options, -1 once SaveOver has handled that, and 0 when nothing remains.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using Utils;

public class TA_Work : TalentSkill, IEventStart
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.eventSaveOver, SaveOver);
        Singleton<EventCenter>.Instance().AddEventListener<Option>(EventName.optionTrigger, OnOption);
        Singleton<EventCenter>.Instance().AddEventListener<int, List<Option>>(EventName.eventOptionInited, OptionsInited);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.eventSaveOver, SaveOver);
        Singleton<EventCenter>.Instance().RemoveEventListener<Option>(EventName.optionTrigger, OnOption);
        Singleton<EventCenter>.Instance().RemoveEventListener<int, List<Option>>(EventName.eventOptionInited, OptionsInited);
    }

    public void OnEventStart(EventGroupItem eventGroupItem)
    {
        SetTalentGlobalValue(talent.id, eventGroupItem.id);
    }

    private void OptionsInited(int eventID, List<Option> options)
    {
        // Ignores option setup for any event other than the one stored by OnEventStart.
        if (eventID != GetTalentGlobalValue(talent.id))
        {
            return;
        }

        // Acts only in the -1 state left by SaveOver, and moves to 0 below once the recorded list
        // is found.
        if (count.Value != -1)
        {
            return;
        }

        List<int> optionList = GetTalentGlobalListValue(talent.id.ToString() + "|" + eventID.ToString());
        if (optionList == null)
        {
            return;
        }

        count.Value = 0;
        foreach (var op in options)
        {
            if (optionList.Contains(op.order))
            {
                op.isHide = true;
            }
        }
    }

    private void OnOption(Option option)
    {
        if (option.eventID != GetTalentGlobalValue(talent.id))
        {
            return;
        }

        // A choice with no contents, or with only a close content, ends the cycle. Any other
        // choice marks more to do.
        if (option.optionContents.Count == 0 || (option.optionContents.Count == 1 && option.optionContents[0] is OC_Close))
        {
            count.Value = 0;
        }
        else
        {
            count.Value = 1;
        }

        AddTalentGlobalListValue(talent.id.ToString() + "|" + option.eventID.ToString(), option.order);
        
        int n = 0;
        // Counts the options still worth offering: not hidden, not empty and not just a close.
        // Example: two such options give n = 2 and count stays 1, while one or none sets count to
        // 0.
        foreach (var e in option.encounterEvent.options)
        {
            if (e.isHide)
            {
                continue;
            }
            if (e.optionContents.Count == 0)
            {
                continue;
            }
            if (e.optionContents.Count == 1 && e.optionContents[0] is OC_Close)
            {
                continue;
            }
            n++;
        }
        if (n <= 1)
        {
            count.Value = 0;
        }
    }

    private void SaveOver()
    {
        // State 1 moves to -1 and, if the stored event still exists in the data, fires the fixed
        // event 550. If the event does not exist, count stays -1 and nothing is reset.
        if (count.Value == 1)
        {
            int eventID = GetTalentGlobalValue(talent.id);
            count.Value = -1;
            if (DataEncounterEventsManager.Instance().GetDataByID(eventID) != null)
            {
                EncounterEvent.Event(550, null);
                return;
            }
        }
        else if (count.Value == -1)
        {
            // State -1 checks the trigger flag for this talent. When it is 1, the flag is cleared
            // and the stored event is fired again; otherwise the cycle ends with Reset.
            if (GetTalentGlobalValue(talent.id.ToString() + "|Trigger") == 1)
            {
                SetTalentGlobalValue(talent.id.ToString() + "|Trigger", 0);
                int eventID = GetTalentGlobalValue(talent.id);
                if (DataEncounterEventsManager.Instance().GetDataByID(eventID) != null)
                {
                    EncounterEvent.Event(eventID, null);
                    return;
                }
            }
            else
            {
                Reset();
            }
        }
        else if (count.Value == 0)
        {
            Reset();
        }
    }

    private void Reset()
    {
        int eventID = GetTalentGlobalValue(talent.id);
        // A stored ID of zero means no event was recorded, so there is nothing to reset.
        if (eventID == 0)
        {
            return;
        }

        SetTalentGlobalValue(talent.id.ToString() + "|Trigger", 0);
        count.Value = 0;
        var list = GetTalentGlobalListValue(talent.id.ToString() + "|" + eventID.ToString());
        if (list != null)
        {
            list.Clear();
        }
        // Sets a marker of 1 under the key "eventID|talentID", then saves.
        SetTalentGlobalValue(eventID.ToString() + "|" + talent.id.ToString(), 1);
        Singleton<SaveManager>.Instance().Save();
    }
}
