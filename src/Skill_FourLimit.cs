/*
 * Watches power loaded onto opposing cannons. When one load reaches args[0], each of this ship's
 * cannons gets args[1] as PowerExtra, with a yell and special text outside preview. The range
 * hooks show both ends of that link: this ship's cannons, and, in battle only, the opposing
 * cannons that have unit slots.
 */
using UnityEngine;

public class Skill_FourLimit : ShipUnitSkill, IPowerLoadedAfter,IRangeEffectSelfUnit,IRangeEffectUnit
{

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if(!IsSameFlag(powerData.shipUnitController) && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            // args[0] is an inclusive threshold: with args[0] = 4, a load of 4 or 5 triggers and a
            // load of 3 does not.
            if (powerData.power >= args[0])
            {
                foreach (var item in this.GetShipCannons())
                {
                    item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[1]));
                }
                this.Yell("CustomYell/205_1","CustomYell/205_2");
                this.SkillTextFlowSpecial();
            }
        }
        
    }
    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController) && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            // Same test as the real path, but only preview power is loaded and nothing is yelled.
            if (powerData.power >= args[0])
            {
                foreach (var item in this.GetShipCannons())
                {
                    item.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[1]));
                }
            }
        }

    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        if (!BattleManager.Instance().inBattle)
        {
            return;
        }
        foreach (ShipUnitController shipUnitController in OppositeShip().shipData.GetShipCannons())
        {
            // Opposing cannons with no unit slots are left out of the range display.
            if(shipUnitController.unitSlots.Count > 0)
            {
                action(shipUnitController);
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in this.GetShipCannons())
        {
            action(item);
        }
    }
}
