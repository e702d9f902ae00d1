/*
 * After power is loaded into a unit of the other side, loads the same amount and source colours
 * into this unit. Skill text appears only when LoadEnery returns true. The preview hook mirrors
 * the load, and the range hook marks opposing units with slots during battle.
 */
using System;

public class Skill_CopyEnemyLoad : 
    ShipUnitSkill, 
    IPowerLoadedAfter,
    IRangeEffectSelfUnit
{
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController) &&
            LoadEnery(shipUnitController, powerData.power, powerData.GetFromPowerColors())) 
            SkillTextFlow();
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            LoadEneryPreview(shipUnitController, powerData.power, powerData.GetFromPowerColors());
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        if (!Singleton<BattleManager>.Instance().inBattle)
            return;
        foreach (var shipUnit in OppositeShip().shipData.GetShipUnits())
        {
            if (shipUnit.unitSlots.Count > 0)
            {
                action.Invoke(shipUnit);
            }
        }
    }
}
