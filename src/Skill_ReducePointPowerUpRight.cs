/*
 * When this unit itself is loaded with power, creates a power one point lower than the loaded
 * amount with the same source colors. It then gives each cannon found in the Vector2Int.left
 * direction PowerExtra of args[0]; for example, a load of 4 creates a power of 3. The preview path
 * mirrors both steps, and OnRangeEffectUnit reports the same cannons.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using Utils;

public class Skill_ReducePointPowerUpRight : ShipUnitSkill, IPowerLoaded , IRangeEffectUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;
        
        CreatePower(powerData.power - 1,powerData.GetFromPowerColors());

		GetDirUnitsAction(unit=>
		{
			unit.LoadPower(new PowerData(PowerDataType.PowerExtra,args[0]));
		},ShipUnitTag.Cannon,Vector2Int.left);

        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;

        CreatePowerPreview(powerData.power - 1,powerData.GetFromPowerColors());

        GetDirUnitsAction(unit=>
		{
			unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra,args[0]));
		},ShipUnitTag.Cannon,Vector2Int.left);
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
		GetDirUnitsAction(unit=> 
		{
			action(unit);
		},ShipUnitTag.Cannon,Vector2Int.left);
    }
}
