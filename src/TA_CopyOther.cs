/*
 * Replaces itself with a fresh copy of another talent. At pre-init, it takes the first type-1
 * talent skill on the current pilot whose DataTalent is not its own, builds a new instance of that
 * talent and appends it. It then removes itself from the pilot's lists. The copy is created from
 * the talent's skill path, and its pre-init hook is called immediately.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class TA_CopyOther : TalentSkill, IProcessInitedPre
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        EventCenter.Instance().AddEventListener(EventName.processInitedPre, OnProcessInitedPre);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        EventCenter.Instance().RemoveEventListener(EventName.processInitedPre, OnProcessInitedPre);
    }

    public void OnProcessInitedPre()
    {
        TalentSkill skill = null;
        int id = -1;

        // With no type-1 match, the method returns and nothing changes.
        foreach (var item in ShipDatasManager.Instance().currentPilotData.talentSkills)
            if (item.dataTalent.Type == 1 && item.dataTalent != dataTalent)
            {
                skill = item;
                id = item.dataTalent.ID;
                break;
            }


        if (skill == null) return;
        TalentSkill skillnew = CreateSkill(ShipDatasManager.Instance().currentPilotData.talents,
            ShipDatasManager.Instance().currentPilotData.talentSkills, id);
        // If the type lookup failed, skillnew is null and only the self-removal below happens.
        if (skillnew != null && skillnew is IProcessInitedPre) (skillnew as IProcessInitedPre).OnProcessInitedPre();

        // talents and talentSkills are indexed in step, so this skill's index is taken once and
        // used for both lists. The copy was appended at the end, so it does not shift that index.
        var index = ShipDatasManager.Instance().currentPilotData.talentSkills.IndexOf(this);
        Remove();
        ShipDatasManager.Instance().currentPilotData.talentSkills.RemoveAt(index);
        ShipDatasManager.Instance().currentPilotData.talents.RemoveAt(index);
    }

    private TalentSkill CreateSkill(List<Talent> talents, List<TalentSkill> talentSkills, int id)
    {
        var dataTalent = DataTalentManager.Instance().GetDataByID(id);
        // The class is looked up by the name taken from SkillPath. An unresolved name logs an
        // error and returns null, leaving both lists unchanged.
        var type = AccessTools.TypeByName(FilePath.GetNameWithPath(dataTalent.SkillPath));
        if (type == null)
        {
            DebugLog.LogError(FilePath.GetNameWithPath(dataTalent.SkillPath) + " Path is Invalid");
            return null;
        }

        //创建
        var talentSkill = Activator.CreateInstance(type) as TalentSkill;
        // A new Talent is appended together with the skill, so the two lists keep the same length.
        var talent = new Talent(id);
        talents.Add(talent);

        talentSkill.Init(ShipDatasManager.Instance().currentPlayerShipData, talent, dataTalent);
        talentSkills.Add(talentSkill);
        return talentSkill;
    }
}
