/*
 * Each player turn, loads args[0] purple energy once per slot of this unit, so three slots give
 * three loads.
 */
using UnityEngine;

/// <summary>
/// 库能炮：充能+X：产生1库紫色能量（覆盖计数器，回合内可叠加）
/// </summary>
public class Skill_SelfLoadEnergy : ShipUnitSkill, IPlayerTurn
{
    public void OnPlayerTurn()
    {

        for (int i = 0; i < shipUnitController.unitSlots.Count; i++)
        {
            LoadEnery(shipUnitController, args[0], PowerColor.Purple);
        }

        SkillTextFlow();
    }
}
