/*
 * At each player turn, gives every unit to the right that has slots a fresh purple energy of
 * args[0] through LoadEnery, then floats the skill text once.
 */
using System.Collections.Generic;

using UnityEngine;
public class Skill_ChargeFrontNew : ShipUnitSkill, IPlayerTurn, IRangeEffectUnit
{
    List<EnergyData> energyDatas = new List<EnergyData>();

    public void OnPlayerTurn()
    {
        // The list is cleared before and after, so energyDatas only holds this turn's energies
        // while the loop runs.
        energyDatas.Clear();
        OnRangeEffectUnit(unit =>
        {
            // A new object is built for each unit, so no two units share an EnergyData.
            EnergyData energyData = new EnergyData(args[0], PowerColor.Purple);
            energyDatas.Add(energyData);
            LoadEnery(unit, energyData);
        });
        SkillTextFlow();
        energyDatas.Clear();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            if (unit.unitSlots.Count > 0)
            {
                action(unit);
            }
        }, ShipUnitTag.NoLimit, Vector2Int.right);
    }

}
