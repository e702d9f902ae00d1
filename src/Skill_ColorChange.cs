/*
 * When power is loaded into this unit, creates a new power of the same amount. Its color is the
 * loaded power's source colors passed through GetNewColorUp. The preview does the same.
 */
using UnityEngine;

public class Skill_ColorChange : ShipUnitSkill,IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePower(powerData.power, powerData.GetFromPowerColors().GetNewColorUp());
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePowerPreview(powerData.power, powerData.GetFromPowerColors().GetNewColorUp());
    }
}
