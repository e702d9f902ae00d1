/*
 * When power is loaded into this unit, loads extra power equal to the ship's current exchange
 * value. The preview twin reads previewCurrentExchange instead of shipData.currentExchange, so
 * preview and live amounts can differ.
 */
using UnityEngine;

/// <summary>
/// 借：拆借：你方角色能量等额自动叠加到该格子上
/// </summary>
public class Skill_PowerEqualExchange : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }


        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, shipController.shipData.currentExchange));


        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }


        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, shipController.previewCurrentExchange));
    }
}
