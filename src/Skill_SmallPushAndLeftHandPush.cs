/*
 * Replaces power loaded into this unit with a power two higher in the same colors, so a load of 4
 * becomes 6. The preview path does the same without committing.
 */
using UnityEngine;

public class Skill_SmallPushAndLeftHandPush : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePower(powerData.power + 2, powerData.GetFromPowerColors());
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePowerPreview(powerData.power + 2, powerData.GetFromPowerColors());
    }
}
