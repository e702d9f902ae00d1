/*
 * When this unit's load fills, adds PowerAdded of args[0] to every cannon on the ship. The preview
 * does the same as preview, and the range highlight marks those cannons.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_SupportAttack : ShipUnitSkill, ILoadFull, IRangeEffectUnit
{

    public void OnLoadFull()
    {
        List<ShipUnitController> shipUnitControllers = GetShipCannons();
        foreach (var cannon in shipUnitControllers)
        {
            // Example: with args[0] of 2 and three cannons, each cannon gets its own 2-point added
            // power.
            cannon.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
        SkillTextFlow();
    }

    public void OnLoadFullPreview()
    {
        List<ShipUnitController> shipUnitControllers = GetShipCannons();
        foreach (var cannon in shipUnitControllers)
        {
            cannon.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        List<ShipUnitController> shipUnitControllers = GetShipCannons();
        foreach (var cannon in shipUnitControllers)
        {
            action(cannon);
        }
    }
}
