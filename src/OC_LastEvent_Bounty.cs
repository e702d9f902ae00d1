/*
 * Sends the player back to a remembered event group. This needs the pilot to have a
 * TA_SignLastEvent talent. OnOptionInit works out newJumpID and names the target in the
 * description. Check needs a target, and Do marks the bounty finished and sets the jump.
 */
using System;
using System.Linq;
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Tool.Database;
using Utils;
using TMPro;
using DG.Tweening;
using Random = UnityEngine.Random;
using SRandom = System.Random;
using Febucci.UI;


public class OC_LastEvent_Bounty : OptionContent
{
    /// <summary>
    /// -1 means no target; it is reset at each init.
    /// </summary>
    private int newJumpID = -1;
    public override void OnOptionInit(ref string des)
    {
        var index = -1;
        newJumpID = -1;
        // The first matching talent is used, and its talent ID serves as a global dictionary key.
        foreach (var var in ShipDatasManager.Instance().currentPilotData.talentSkills)
        {
            if (var is TA_SignLastEvent)
            {
                index = var.dataTalent.ID;
                break;
            }
        }

        // Without the talent the placeholder is blanked and the option fails Check.
        if (index == -1)
        {
            ReplayceIndex(0, ref des, "");
            return;
        }

        newJumpID = GetDicValueGlobal(index);
        var eventID = -1;
        // With no stored value, the last entry of lastEvents is looked up and its EventGroup is
        // used.
        if (newJumpID == -1 && WantedManager.Instance().eventProcess != null
                          && WantedManager.Instance().eventProcess.lastEvents.Count > 0)
        {
            eventID = WantedManager.Instance().eventProcess.lastEvents.Last();
            var eventData = DataEncounterEventsManager.Instance().GetDataByID(eventID);
            if (eventData != null)
            {
                newJumpID = eventData.EventGroup;
            }
        }

        if (newJumpID == -1)
        {
            ReplayceIndex(0, ref des, "");
            return;
        }

        var data = DataEncounterEventsManager.Instance().GetDataByID(newJumpID);
        // The target's translated name is shown between angle brackets.
        ReplayceIndex(0, ref des, "<" + LeanLocalization.GetTranslationText(data.Name) + ">");
    }

    public override bool Check()
    {
        if (newJumpID != -1)
        {
            return true;
        }

        return false;
    }

    public override void Do()
    {
        if (newJumpID == -1)
        {
            return;
        }
        SetBountyFinished();
        option.jumpID = newJumpID;
    }
}
