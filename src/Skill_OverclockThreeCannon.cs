/*
 * Loads extra power on this unit when it overclocks: args[0] for an IOverclock trigger and args[1]
 * for an IOverclockTwo trigger. Each has a preview twin that uses LoadPowerPreview and shows no
 * skill text.
 */
using UnityEngine;

/// <summary>
/// 点炮：绿过载时，额外附加X
/// </summary>
public class Skill_OverclockThreeCannon : ShipUnitSkill, IOverclockTwo, IOverclock
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        // After the base init, marks the unit's Buff_Overclock to keep its effect; that buff must
        // already exist, because GetBuff's result is used unchecked.
        base.OnInitController(shipUnitController);

        //过载无法消除过载效果
        this.GetBuff<Buff_Overclock>().SetHasNoOverclockEffect(true);
    }

    public void OnOverclock(PowerData powerData)
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));


        SkillTextFlow();
    }

    public void OnOverclockTwo(PowerData powerData)
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[1]));


        SkillTextFlow();
    }

    public void OnOverclockTwoPreview(PowerData powerData)
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[1]));
    }

    public void OnOverclockPreview(PowerData powerData)
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }
}
