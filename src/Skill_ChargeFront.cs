/*
 * Before each player turn, adds args[0] to the Buff_Charge count of every unit to the right whose
 * skill implements ICharge. The range hook applies the same filter, so the effect and the
 * highlight cover the same units.
 */
using UnityEngine;
public class Skill_ChargeFront : ShipUnitSkill, IPlayerTurnPre, IRangeEffectUnit
{
    public void OnPlayerTurnPre()
    {
        OnRangeEffectUnit(unit =>
        {
            var bufff = unit.GetBuff<Buff_Charge>();
            bufff.count.Value += args[0];
        });
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            if (unit.skill is ICharge)
            {
                action(unit);
            }
        }, ShipUnitTag.NoLimit, Vector2Int.right);
    }
}
