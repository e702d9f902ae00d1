/*
 * When this unit itself is loaded with power, calls CreatePower with no arguments, or
 * CreatePowerPreview during preview. Text flow is shown only for the real load.
 */
using UnityEngine;
using UnityEngine.Events;
using Utils;

public class Skill_ReplacePower : ShipUnitSkill , IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;
        CreatePower();
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;
        CreatePowerPreview();
    }
}
