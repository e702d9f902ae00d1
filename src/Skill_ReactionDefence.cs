/*
 * A defence that starts the battle under infinite Buff_Sleep and activates only after OnLose. At
 * the next turn-calculation end, it removes the sleep and registers a replacement returning 0 on
 * its line's power container. OnBreak sets fristBreak, unregisters the replacement and restores
 * the sleep. The !fristBreak check keeps it disabled for the rest of the battle. activeDesc
 * mirrors the state as a text key in extraArgs.
 */
using System;
using UnityEngine;
using DG.Tweening;
using TMPro;
using Lean.Localization;
using Febucci.UI;
using Random = System.Random;

public class Skill_ReactionDefence : ShipUnitSkill, ILose, IBreak,ITurnCaculateEnd,IBattleStart
{
    [CopyThis]
    DynamicValue<string> activeDesc = new DynamicValue<string>("SkillTextFlow/Disable");
    [CopyThis]
    bool lose;
    [CopyThis]
    bool fristBreak;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        extraArgs.Add(activeDesc);
    }


    public void OnBattleStart()
    {
        AddBuff<Buff_Sleep>().SetSleepInfinite();
    }

    public void OnBreak()
    {
        fristBreak = true;
        GetPowerDataLineContainer(shipUnitController.coor.y).RemoveDamagedReplaces(DamagedReplace);
        AddBuff<Buff_Sleep>().SetSleepInfinite();
        SkillTextFlow("SkillTextFlow/Disable");
        activeDesc.Value = "SkillTextFlow/Disable";
    }

    public void OnLose(DamageMaker damageMaker)
    {
        lose = true;
    }

    public void OnTurnCaculateEnd()
    {
        if (lose&&!fristBreak)
        {
            // lose is never reset here, so this runs at every later turn-calculation end until a
            // break.
            RemoveBuff<Buff_Sleep>();
            GetPowerDataLineContainer(shipUnitController.coor.y).AddDamagedReplaces(DamagedReplace);
            SkillTextFlow("SkillTextFlow/Enable");
            activeDesc.Value = "SkillTextFlow/Enable";
        }
    }

    int DamagedReplace(PowerDataLineContainer powerDataLineContainer, int result)
    {
        // Returns 0 whatever result is passed in.
        return 0;
    }

    public void OnBreakPreview()
    {
    }
}
