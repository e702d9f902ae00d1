/*
 * When a unit with the same flag creates power during the player turn, raises by args[0] the
 * leftmost hand power returned by GetLeftestHandPowerEnergyDataWithOutDragging. At level 1 the
 * creator must also be around this unit. The created energyData itself is not changed; the bonus
 * goes to the hand power. The preview does the same with preview hand data. The range hook lists
 * around units at level 1 and every ship unit otherwise.
 */
using UnityEngine;

public class Skill_CreateLeftPowerUp : ShipUnitSkill, ICreatePowerByUnit, IRangeEffectUnit
{
    /// <summary>
    /// shipUnitControlle is the unit that created the power; shipUnitController is this skill's own
    /// unit.
    /// </summary>
    public void OnCreatePowerByUnit(EnergyData energyData, ShipUnitController shipUnitControlle)
    {
        if (!IsSameFlag(shipUnitControlle))
        {
            return;
        }
        if (shipUnitController.unitData.lv == 1 && !IsAround(shipUnitController, shipUnitControlle))
        {
            return;
        }
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn)
        {
            EnergyData leftPower = Singleton<PowerManager>.Instance().GetLeftestHandPowerEnergyDataWithOutDragging();
            // Null when no hand power qualifies, and then nothing is raised.
            if (leftPower != null)
            {
                leftPower.power += args[0];
            }
        }
    }

    public void OnCreatePowerByUnitPreview(EnergyDataPreview energyDataPreview, ShipUnitController shipUnitControlle)
    {
        if (!IsSameFlag(shipUnitControlle))
        {
            return;
        }
        if (shipUnitController.unitData.lv == 1 && !IsAround(shipUnitController, shipUnitControlle))
        {
            return;
        }
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn)
        {
            EnergyDataPreview leftPower = Singleton<PowerManager>.Instance().GetLeftestHandPowerEnergyDataWithOutDraggingPreview();
            if (leftPower != null)
            {
                leftPower.power += args[0];
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        if (shipUnitController.unitData.lv == 1)
        {
           GetAroundUnitsAction(unit => {action(unit);});
            return;
        }
        foreach (var unit in GetShipUnits())
        {
            action(unit);
        }
    }
}
