/*
 * Gaining this treasure builds a talent skill from the talent record with ID args[0]. It resolves
 * the skill's class with HarmonyLib's AccessTools.TypeByName, creates an instance and initialises
 * it against this ship. It then runs the instance's process-inited hooks.
 */
using System;
using DG.Tweening;
using HarmonyLib;
using UnityEngine;
using UnityEngine.Events;

public class TS_SameTalentTrigger : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            Tool.Database.DataTalent data = Tool.Database.DataTalentManager.Instance().GetDataByID(args[0]);
            if (data != null)
            {
                // The type name comes from FilePath.GetNameWithPath on the talent's SkillPath; if
                // no type matches, an error is logged and nothing is created.
                var myType = AccessTools.TypeByName(FilePath.GetNameWithPath(data.SkillPath));
                if (myType == null)
                {
                    DebugLog.LogError(FilePath.GetNameWithPath(data.SkillPath) + " Path is Invalid");
                    return;
                }
                TalentSkill talentSkill = Activator.CreateInstance(myType) as TalentSkill;
                talentSkill.InitData(shipData, null, data);
                // OnProcessInited runs before OnProcessInitedAfter, and each runs only if the
                // skill implements that interface.
                if (talentSkill is IProcessInited)
                {
                    (talentSkill as IProcessInited).OnProcessInited();
                }
                if (talentSkill is IProcessInitedAfter)
                {
                    (talentSkill as IProcessInitedAfter).OnProcessInitedAfter();
                }
            }
        }
    }
}
