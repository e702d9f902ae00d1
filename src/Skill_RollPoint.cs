/*
 * When this unit itself is loaded with power, calls CreatePower with the load's source colors.
 * Preview calls CreatePowerPreview with the same colors and shows no text flow.
 */
using UnityEngine;
using UnityEngine.Events;
using Utils;

public class Skill_RollPoint : ShipUnitSkill , IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;
        
        CreatePower(powerData.GetFromPowerColors());

        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;

        CreatePowerPreview(powerData.GetFromPowerColors());

    }
}
