/*
 * Attaches a multiplier callback to each line container of its ship and detaches them when the
 * battle skill is removed. The callback yields 1 for this unit's own row and 0 for other rows, and
 * also 0 once the unit is listed as removed. A loss shows the normal skill text.
 */
using UnityEngine;

public class Skill_FatalWeaknessPlayer : ShipUnitSkill, ILose
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        foreach (var item in shipController.powerDataLineContainers)
        {
            item.Value.AddDamagedMuls(DamagedMul);
        }
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        // Without a ship there are no containers to detach from.
        if(shipController == null)
        {
            return;
        }
        foreach (var item in shipController.powerDataLineContainers)
        {
            item.Value.RemoveDamagedMuls(DamagedMul);
        }
    }

    private int DamagedMul(PowerDataLineContainer powerDataLineContainer)
    {
        if (shipController.shipUnitControllersRemove.Contains(shipUnitController))
        {
            return 0;
        }
        if (powerDataLineContainer == this.GetPowerDataLineContainer(this.shipUnitController.coor.y))
        {
            return 1;
        }
        return 0;
    }

    public void OnLose(DamageMaker damageMaker)
    {
        this.SkillTextFlow();
    }
}
