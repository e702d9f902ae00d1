/*
 * Loads args[0] energies one at a time into random player cannons, each going to a cannon that has
 * an empty slot of rarity at most args[2]. args[2] serves both as that rarity cap and, cast to
 * PowerColor, as the energy's color, and args[1] is the energy's other constructor argument. Check
 * counts qualifying slots without regard to powerData.
 */
using Lean.Localization;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class BCO_RandomLoad : BattleChoiceOption, IRangeEffectUnit
{
    public override bool Check()
    {
        ShipMoveCell shipMoveCell = player.shipVisual.barPanel.shipMoveCell;
        int num = 0;
        foreach (ShipUnitController item in GetPlayerShipCannons())
        {
            if (item.unitSlots.Count > 0)
            {
                foreach (ShipUnitSlot slot in item.unitSlots)
                {
                    if (slot.rare <= args[2])
                    {
                        num++;
                    }
                    // Returns as soon as the running count reaches args[0], so it stops at the
                    // first sufficient slot.
                    if (num >= args[0])
                    {
                        return true;
                    }
                }
            }
        }
        
        return false;
    }

    public override void Do()
    {
        List<ShipUnitController> shipUnitControllers = new List<ShipUnitController>();
        for (int i = 0; i < args[0]; i++)
        {
            // The list is rebuilt on every pass so it reflects each slot's current powerData. A
            // cannon is added once per qualifying empty slot, so a cannon with two such slots
            // appears twice and is more likely to be drawn.
            shipUnitControllers.Clear();
            foreach (ShipUnitController item in GetPlayerShipCannons())
            {
                if (item.unitSlots.Count>0)
                {
                    foreach (ShipUnitSlot slot in item.unitSlots)
                    {
                        if (slot.rare <= args[2] && slot.powerData == null)
                        {
                            shipUnitControllers.Add(item);
                        }
                    }
                    
                }
            }
            ShipUnitController unitController = shipUnitControllers.GetRandom("key_" + GetType().Name);
            // The null check skips a pass when no cannon qualifies, so fewer than args[0] energies
            // may be loaded.
            if (unitController != null)
            {
                unitController.LoadEnergy(new EnergyData(args[1], (PowerColor)args[2]));
            }
        }
    }
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetPlayerShipCannons())
        {
            if (item.unitSlots.Count>0)
            {
                action(item);
            }
        }
    }
}
