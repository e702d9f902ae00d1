/// <summary>
/// At the end of battle start, lowers slot rarity on every ship unit that has slots, never going
/// below 1. At level 1 only the highest-rarity slot of each unit drops by one; at other levels each
/// slot above 1 drops by one. For example, rarities 2, 3, 3 become 2, 2, 3 at level 1 and 1, 2, 2
/// otherwise.
/// </summary>
public class Skill_DegradeAroundSlotColor: ShipUnitSkill,IBattleStartEnd,IRangeEffectUnit
{
    public void OnBattleStartEnd()
    {
        // The text floats before any change is made, even when no unit has slots.
        SkillTextFlow();
        OnRangeEffectUnit(unit => {
            if (shipUnitController.unitData.lv == 1)
            {
                ShipUnitSlot lrareSlot = null;
                foreach (var slot in unit.unitSlots)
                {
                    if (lrareSlot == null)
                    {
                        lrareSlot = slot;
                    }
                    // The strict greater-than keeps the first slot among slots tied for the
                    // highest rarity.
                    if (slot.rare>lrareSlot.rare)
                    {
                        lrareSlot = slot;
                    }
                }
                if (lrareSlot!=null&&lrareSlot.rare>1)
                {
                    lrareSlot.SetRare(lrareSlot.rare - 1);
                }
                return; 
            }
            foreach (var slot in unit.unitSlots)
            {
                if (slot.rare > 1)
                {
                    slot.SetRare(slot.rare - 1);
                }
            }
        });
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.unitSlots.Count > 0)
            {
                action(unit);
            }
        }
    }
}
