/*
 * When this unit itself is loaded with power, adds 2 to the Buff_Charge count of every ship unit
 * whose skill implements ICharge. During preview it adds to countPreview instead.
 */
using UnityEngine;
using UnityEngine.Events;
using Utils;
using TMPro;

public class Skill_QuotaCharge : ShipUnitSkill, ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;

        foreach (var item in GetShipUnits())
        {
            if(item.skill is ICharge)
            {
                // The increment is fixed at 2 and is not read from args.
                item.GetBuff<Buff_Charge>().count.Value+=2;
            }
        }

        SkillTextFlow();
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;

        foreach (var item in GetShipUnits())
        {
            if(item.skill is ICharge)
            {
                item.GetBuff<Buff_Charge>().countPreview.Value+=2;
            }
        }
    }
}
