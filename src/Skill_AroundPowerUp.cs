/*
 * When battle start ends, loads PowerAdded of args[0] into each Cannon-tagged unit from
 * GetAroundUnitsAction, the same set that OnRangeEffectUnit reports.
 */
using System;

public class Skill_AroundPowerUp : ShipUnitSkill,IBattleStartEnd,IRangeEffectUnit
{
    public void OnBattleStartEnd()
    {
        OnRangeEffectUnit((unit) =>
            {
                unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
            }
        );
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetAroundUnitsAction(
        (unit) =>
        {
            action.Invoke(unit);
        }
        , ShipUnitTag.Cannon);
    }
}
