/*
 * When this side loses (OnLose), deals args[0] damage back through a new DamageMaker. It also
 * keeps a damage preview of args[0] or 0 registered in the opposite controller's
 * staticDamagePreviews, recomputed on each power change.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Skill_Thorns : ShipUnitSkill, ILose,IPowerChange
{
    [CopyThis]
    DynamicValue<int> damagePreview = new DynamicValue<int>(0);

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // The preview is registered on init and removed in RemoveListener, so the opposite
        // controller drops it when listeners are removed.
        OppositeController().staticDamagePreviews.Add(damagePreview);

    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        if(OppositeController()!= null)
        {
            OppositeController().staticDamagePreviews.Remove(damagePreview);
        }
    }

    public void OnLose(DamageMaker damageMaker)
    {
        // Builds a fresh damage of args[0] aimed back at the incoming damage's caster (the
        // constructor takes the target first).
        DamageMaker attacker = new DamageMaker(damageMaker.caster, damageMaker.target, args[0]);
        attacker.Damage(true);
        SkillTextFlowSpecial();
    }

    public void OnPowerChange()
    {
        var result = GetBattleResultInfo();
        // With no result info, the preview keeps its last value.
        if (result == null)
        {
            return;
        }

        // The sign of result is read from this ship's side. An enemy ship previews the hit when
        // result > 0 and a player ship when result < 0; a player ship with result -2 previews
        // args[0].
        if (!shipController.playerflag)
        {
            if(result.result > 0)
            {
                damagePreview.Value = args[0];
            }
            else
            {
                damagePreview.Value = 0;
            }
        }
        else
        {
            if (result.result < 0)
            {
                damagePreview.Value = args[0];
            }
            else
            {
                damagePreview.Value = 0;
            }
        }
    }
}
