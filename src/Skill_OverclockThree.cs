/*
 * Creates three powers of the colour given by args[0] both when this unit overclocks and when
 * power is loaded into it, with preview twins that call CreatePowerPreview instead.
 */
using UnityEngine;

/// <summary>
/// 织铁刚：过载生成三炮
/// </summary>
public class Skill_OverclockThree : ShipUnitSkill, IOverclock, IPowerLoaded
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        // After the base init, marks the unit's Buff_Overclock to keep its effect; that buff must
        // already exist, because GetBuff's result is used without a null check.
        base.OnInitController(shipUnitController);

        //过载无法消除过载效果
        this.GetBuff<Buff_Overclock>().SetHasNoOverclockEffect(true);
    }

    public void OnOverclock(PowerData powerData)
    {
        CreatePower(3, (PowerColor)args[0], true);

        SkillTextFlow();
    }

    public void OnOverclockPreview(PowerData powerData)
    {
        CreatePowerPreview(3, (PowerColor)args[0]);
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }


        CreatePower(3, (PowerColor)args[0], true);
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }


        CreatePowerPreview(3, (PowerColor)args[0]);
    }
}
