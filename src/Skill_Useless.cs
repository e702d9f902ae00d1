/*
 * When power loads into its own unit, creates a new power with the same value and source colours,
 * in both real and preview form.
 */
using UnityEngine;
public class Skill_Useless: ShipUnitSkill,IPowerLoaded {
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePower(powerData.power, powerData.GetFromPowerColors());
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePowerPreview(powerData.power, powerData.GetFromPowerColors());
    }
}
