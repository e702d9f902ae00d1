/// <summary>
/// At battle start, every unit in this unit's column that already has at least one slot gains
/// args[0] slots and is marked disturbed; units without slots are skipped both here and in the
/// range display.
/// </summary>
public class Skill_DisturbColAddSlot : ShipUnitSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach (var item in GetShipUnitsByCol(shipUnitController.coor.x))
        {
            if (item.unitSlots.Count > 0)
            {
                item.AddSlotInBattle(args[0]);
                SetDisturb(item);
            }
        }
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnitsByCol(shipUnitController.coor.x))
        {
            if (item.unitSlots.Count > 0)
            {
                action(item);
            }
        }
    }
}
