/*
 * When a unit accepted by IsSameFlag is used, fires this unit's "Tri" animator trigger and gives
 * PowerExtra of args[0] to each cannon that GetDirUnitsAction finds in the Vector2Int.left
 * direction. The preview listener gives the same cannons the same amount through LoadPowerPreview,
 * with no animation or text flow. OnRangeEffectUnit defines that cannon set. OnRangeEffectSelfUnit
 * reports the ship units whose skill implements IUse or that carry a Buff_Use.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using Utils;
using DG.Tweening;

public class Skill_OtherUsePowerUp : ShipUnitSkill , IUseListener , IRangeEffectUnit , IRangeEffectSelfUnit
{
    Animator anim;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // Stays null when no mod part has an Animator, which is why OnUseListener checks it before
        // setting the trigger.
        anim = FindModPartComponentByName<Animator>();
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        foreach(var unit in GetShipUnits())
        {
            if(unit.skill is IUse || unit.GetBuff<Buff_Use>() != null)
            {
                action(unit);
            }
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit=> 
        {
            action(unit);
        },ShipUnitTag.Cannon,Vector2Int.left);
    }

    public void OnUseListener(ShipUnitController shipUnitController, Action action)
    {
        // Uses of units that IsSameFlag rejects are ignored, so no animation or power is given for
        // them.
        if(!IsSameFlag(shipUnitController))return;

        if(anim!=null)
        {
            anim.SetTrigger("Tri");
        }
        OnRangeEffectUnit(unit=> 
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra,args[0]));
        });
        SkillTextFlow();
    }

    public void OnUseListenerPreview(ShipUnitController shipUnitController, Action action)
    {
        if(!IsSameFlag(shipUnitController))return;

        OnRangeEffectUnit(unit=>
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra,args[0]));
        });
    }
}
