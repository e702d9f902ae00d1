/*
 * Sets the damage result to 1 on this unit's row. DamagedReplace is added to every power line
 * container of the ship when the controller is bound and removed when the skill is removed. For
 * the container that GetPowerDataLineContainer returns for this unit's y coordinate, the callback
 * returns 1. For other containers it passes the result through unchanged.
 */
using System.Collections.Generic;
public class Skill_DefencePlayer :ShipUnitSkill
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        foreach (KeyValuePair<int,PowerDataLineContainer> pair in shipController.powerDataLineContainers)
        {
            pair.Value.AddDamagedReplaces(DamagedReplace);
        }
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        // Without a ship controller there are no containers to unregister from.
        if (shipController == null)
        {
            return;
        }
        foreach (KeyValuePair<int, PowerDataLineContainer> pair in shipController.powerDataLineContainers)
        {
            pair.Value.RemoveDamagedReplaces(DamagedReplace);
        }
    }

    private int DamagedReplace(PowerDataLineContainer powerDataLineContainer, int result)
    {
        // Once this unit is listed in shipUnitControllersRemove, its effect stops and the original
        // result passes through.
        if (shipController.shipUnitControllersRemove.Contains(shipUnitController))
        {
            return result;
        }
        if (powerDataLineContainer == GetPowerDataLineContainer(shipUnitController.coor.y))
        {
            return 1;
        }
        return result;
    }
}
