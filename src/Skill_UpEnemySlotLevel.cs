/*
 * After each enemy-turn-pre, raises by one the rare of the slot that takes the first qualifying
 * power loaded into an opposite-side unit, unless that slot is already at 3. The preview does the
 * same through SetRarePreview and numPreview.
 */
using System;

public class Skill_UpEnemySlotLevel : ShipUnitSkill,IEnemyTurnPre,ILoadPower,IRangeEffectUnit
{
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetOppositeShipUnits())
        {
            if (unit.unitSlots.Count > 0)
            {
                action.Invoke(unit);
            }

        }
    }

    public void OnEnemyTurnPre()
    {
        // num works as a one-shot flag: it is set to 1 here and cleared to 0 once a slot is
        // raised. numPreview does the same for previews.
        num.Value = 1;
        numPreview.Value = 1;
    }

    public void OnLoadPower(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        // A rare 2 slot becomes 3. A load into a rare 3 slot, or a power with no slot, leaves the
        // flag set for the next load.
        if (num.Value == 1 && powerData.slot != null && powerData.slot.rare != 3)
        {
            num.Value = 0;
            powerData.slot.SetRare(powerData.slot.rare + 1);
            SkillTextFlowSpecial();

        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        if (numPreview.Value == 1 && powerData.slot != null && powerData.slot.rare != 3)
        {
            numPreview.Value = 0;
            powerData.slot.SetRarePreview(powerData.slot.rare + 1);
        }
    }
}
