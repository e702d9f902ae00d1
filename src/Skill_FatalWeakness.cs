/*
 * Adds a damage multiplier callback to every line container of its ship. The callback returns 1
 * only for the container of this unit's row, and returns 0 for other rows or once this unit is in
 * the ship's removed list. The callbacks are detached when the battle skill is removed, and a loss
 * shows the special skill text.
 */
using UnityEngine;

public class Skill_FatalWeakness : ShipUnitSkill,ILose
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
        if(shipController.shipUnitControllersRemove.Contains(shipUnitController))
        {
            return 0;
        }
        if(powerDataLineContainer == this.GetPowerDataLineContainer(this.shipUnitController.coor.y))
        {
            return 1;
        }
        return 0;
    }

    public void OnLose(DamageMaker damageMaker)
    {
        this.SkillTextFlowSpecial();
    }
}
