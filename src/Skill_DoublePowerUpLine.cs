/*
 * On a charge, every cannon to the right of this unit found by GetDirUnitsAction gets a
 * Buff_PowerRate with a public source added; the preview uses preview calls, and the range effect
 * shows the same cannons.
 */
using UnityEngine;

/// <summary>
/// 充能成功提升弹药
/// </summary>
public class Skill_DoublePowerUpLine : ShipUnitSkill, ICharge, IRangeEffectUnit
{
    public void OnCharge()
    {
        OnRangeEffectUnit((unit) =>
        {
            unit.AddBuff<Buff_PowerRate>().AddSourcePublic();
        });
        SkillTextFlow();
    }

    public void OnChargePreview()
    {
        OnRangeEffectUnit((unit) =>
        {
            unit.AddBuffPreview<Buff_PowerRate>().AddSourcePublicPreview();
        });
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((unit) =>
        {
            action(unit);
        }, ShipUnitTag.Cannon, new Vector2Int[] { Vector2Int.right });
    }
}
