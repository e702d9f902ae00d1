/*
 * On losing, loads an amount of added power equal to the unit's current total added power. Nothing
 * happens when that total is 0 or less.
 */
using UnityEngine;

public class Skill_LoseDoubleAdded : ShipUnitSkill, ILose
{
    public void OnLose(DamageMaker damageMaker)
    {
        int addedPower = shipUnitController.GetUnitPowerAddedTotal();
        if (addedPower > 0)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, addedPower));
            SkillTextFlow();
        }
    }
}
