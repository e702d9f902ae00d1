/*
 * Splits power loaded into this unit into two powers with the same colors, one of the loaded
 * amount minus one and one of exactly one.
 */
using UnityEngine;

public class Skill_SliptOne : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        // Example: a load of 5 becomes powers of 4 and 1, so the total stays 5.
        CreatePower(powerData.power - 1, powerData.GetFromPowerColors());
        CreatePower(1, powerData.GetFromPowerColors());
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        CreatePowerPreview(powerData.power - 1, powerData.GetFromPowerColors());
        CreatePowerPreview(1, powerData.GetFromPowerColors());
    }
}
