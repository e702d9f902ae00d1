/*
 * When power is loaded into this unit, sets each surrounding unit's tricolor buff to the full
 * purple, blue and white state. It then applies SetDisturb to this unit, and each step has a
 * preview counterpart. The range shows surrounding units whose skill implements ITriColor, while
 * the effect reaches any surrounding unit that carries a Buff_TriColor.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_LoadDisturbToTriggerTriColorLine : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        GetAroundUnitsAction(delegate (ShipUnitController unit)
        {
            Buff_TriColor buff = unit.GetBuff<Buff_TriColor>();
            // Surrounding units without the buff are skipped.
            if (buff != null)
            {
                buff.SetColorState(new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White));
            }
        });
        // The disturb is applied after the neighbours' color states are set.
        SetDisturb(shipUnitController);
        SkillTextFlow();
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        GetAroundUnitsAction(delegate (ShipUnitController unit)
        {
            Buff_TriColor buff = unit.GetBuff<Buff_TriColor>();
            if (buff != null)
            {
                buff.SetColorStatePreview(new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White));
            }
        });
        SetDisturbPreview(shipUnitController);
    }
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetAroundUnitsAction(delegate (ShipUnitController unit)
        {
            if (unit.skill is ITriColor)
            {
                action(unit);
            }
        });
    }
}
