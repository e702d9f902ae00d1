/*
 * Whenever a same-side unit's added power increases, loads PowerExtra of args[0] into that unit.
 * The preview hook does the same through LoadPowerPreview, without skill text. The range is every
 * ship cannon.
 */
using System;

public class Skill_AddedAndAddPower : ShipUnitSkill,IPowerAddedAdd,IRangeEffectUnit
{
    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // The add amount passed in is not used; the bonus is args[0] however much was added.
        powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        SkillTextFlow();
    }

    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannons())
        {
            action.Invoke(unit);
        }
    }
}
