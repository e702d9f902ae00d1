/*
 * When charged, loads an added-power bonus of args[0] into each cannon to the right of this unit,
 * and OnChargePreview does the same with preview loads. Only units tagged Cannon pass the
 * direction search.
 */
using UnityEngine;
public class Skill_ChargeFrontAdded : ShipUnitSkill,ICharge, IRangeEffectUnit
{
    public void OnCharge()
    {
        OnRangeEffectUnit(unit =>
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        });
        SkillTextFlow();
    }

    public void OnChargePreview()
    {
        OnRangeEffectUnit(unit =>
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        });
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            action(unit);
        }, ShipUnitTag.Cannon, Vector2Int.right);
    }
}
