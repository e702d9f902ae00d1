/*
 * Each time power is loaded into this unit, creates one 1-point power that carries purple, blue
 * and white together, whatever the loaded amount was. The preview hook does the same with a
 * preview power.
 */
using UnityEngine;

public class Skill_Create3color1point : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePower(1, new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White));
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePowerPreview(1, new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White));
    }
}
