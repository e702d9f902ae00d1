/*
 * When added power reaches this unit, loads args[0] more as PowerAdded and marks that new load
 * isExtra.
 */
using UnityEngine;
/// <summary>
/// 伴生炮：孪生：炮弹额外增加时，额外X点力量（递归一次，增幅不会递归。不可溢出出生命池）
/// </summary>


public class Skill_SelfAddedExtra : ShipUnitSkill, IPowerAddedAdd
{
    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        // Loads already marked isExtra are skipped, so the bonus load made here cannot trigger
        // itself again and the chain stops after one step.
        if (powerData.isExtra)
        {
            return;
        }

        PowerData data = new PowerData(PowerDataType.PowerAdded, args[0]);
        data.isExtra = true;

        shipUnitController.LoadPower(data);

        SkillTextFlow();
    }

    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        if (powerData.isExtra)
        {
            return;
        }

        PowerData data = new PowerData(PowerDataType.PowerAdded, args[0]);
        data.isExtra = true;

        shipUnitController.LoadPowerPreview(data);
    }
}
