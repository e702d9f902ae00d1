/*
 * When charged, loads five purple energies of power 5, 4, 3, 2 and 1 into each unit to the right
 * that has slots. The preview does the same through preview loads.
 */
using UnityEngine;
public class Skill_ChargeFrontAllSlotLoad : ShipUnitSkill, ICharge, IRangeEffectUnit
{
    public void OnCharge()
    {
        OnRangeEffectUnit(unit =>
        {
            // The loop counts down, so the 5 goes in first and the 1 last.
            for (int i = 5; i > 0; i--)
            {
                unit.LoadEnergy(new EnergyData(i, PowerColor.Purple));
            }
            // This call sits inside the lambda, so the text floats once per affected unit and not
            // at all when no unit qualifies.
            SkillTextFlow();
        });
    }

    public void OnChargePreview()
    {
        OnRangeEffectUnit(unit =>
        {
            for (int i = 5; i > 0; i--)
            {
                unit.LoadEnergyPreview(new EnergyData(i, PowerColor.Purple));
            }
        });
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            if (unit.GetSlotNum() > 0)
            {
                action(unit);
            }
        }, ShipUnitTag.NoLimit, Vector2Int.right);
    }
}
