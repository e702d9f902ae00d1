/*
 * Overwrites the power of every load into this unit with args[0], so whatever amount arrives, the
 * load reads args[0] afterwards; the preview twin does the same.
 */
using UnityEngine;
/// <summary>
/// 石足炮：塔基：力量固定为1,不被加法影响
/// </summary>


public class Skill_Stability : ShipUnitSkill, ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        powerData.power = args[0];
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        powerData.power = args[0];
    }
}
