/*
 * Applies Buff_Grip, with a "Skill/GripTarget" effect, to args[0] random player units. Check
 * counts units having at least one slot and needs args[0] of them. Do also excludes units that
 * already carry Buff_Grip and tests GetSlotNum instead of unitSlots.Count. OnRangeEffectUnit
 * highlights every unit with slots, including ones already gripped.
 */
using Lean.Localization;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class BCO_Grip:BattleChoiceOption,IRangeEffectUnit
{
    public override bool Check()
    {
        int slonNum = 0;
        foreach (ShipUnitController item in GetPlayerShipUnits())
        {
            if (item.unitSlots.Count>0)
            {
                slonNum++;
            }
        }
        if (slonNum<args[0])
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        List<ShipUnitController> controllers=new List<ShipUnitController>();
        foreach (ShipUnitController item in GetPlayerShipUnits())
        {
            // Units that already have Buff_Grip are excluded, so a unit never gets a second one
            // from this option. Do may therefore affect fewer than args[0] units even when Check
            // passed.
            if (item.GetBuff<Buff_Grip>()==null&&item.GetSlotNum()>0)
            {
                controllers.Add(item);
            }
        }
        if (controllers.Count>0)
        {
            foreach (ShipUnitController item in controllers.RandomValues(args[0],"key_" + GetType().Name))
            {
                Singleton<UIManager>.Instance().VFXEffect("Skill/GripTarget",item.transform.position,2);
                item.AddBuff<Buff_Grip>();
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetPlayerShipUnits())
        {
            if (item.unitSlots.Count>0)
            {
                action(item);
            }
        }
    }
}
