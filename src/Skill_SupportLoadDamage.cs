/*
 * Deals args[0] damage to the opposing ship each time power is loaded into this unit, and removes
 * the unit when its countdown ends.
 */
using UnityEngine;

public class Skill_SupportLoadDamage : ShipUnitSkill, IPowerLoaded, ICountDown
{
    public void OnCountDown()
    {
        shipController.RemoveUnit(shipUnitController);
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        new DamageMaker(OppositeController(), shipController, args[0]).Damage(true);
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        // The preview only marks the pending damage on the opposing controller.
        OppositeController().SignDamagePreview(args[0]);
    }
}
