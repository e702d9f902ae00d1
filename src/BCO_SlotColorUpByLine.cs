/*
 * Raises by one the rarity of every slot below rarity 3 on player units in row center.y + args[0].
 * Example: with center y=2 and args[0]=1, row 3 is affected, a slot at rarity 2 becomes 3, and a
 * slot at rarity 3 is left alone. Check passes when any such slot exists. OnRangeEffectUnit
 * reports each qualifying unit once.
 */
using Lean.Localization;
using UnityEngine;
using Utils;

public class BCO_SlotColorUpByLine : BattleChoiceOption, IRangeEffectUnit
{
    public override bool Check()
    {
        foreach (ShipUnitController item in GetPlayerLineUnits(player.shipData.shipCenter.y+args[0]))
        {
            if (item.unitSlots.Count>0)
            {
                foreach (ShipUnitSlot slot in item.unitSlots)
                {
                    if (slot.rare < 3)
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
        foreach (ShipUnitController item in GetPlayerLineUnits(player.shipData.shipCenter.y + args[0]))
        {
            if (item.unitSlots.Count>0)
            {
                foreach (ShipUnitSlot slot in item.unitSlots)
                {
                    // The cap at 3 means rarity never rises past 3 through this option.
                    if (slot.rare < 3)
                    {
                        slot.SetRare(slot.rare + 1);
                    }
                }
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetPlayerLineUnits(player.shipData.shipCenter.y + args[0]))
        {
            if (item.unitSlots.Count>0)
            {
                foreach (ShipUnitSlot slot in item.unitSlots)
                {
                    if (slot.rare < 3)
                    {
                        action(item);
                        // The break reports a unit once even when several of its slots qualify.
                        break;
                    }
                }
            }
        }
    }
}
