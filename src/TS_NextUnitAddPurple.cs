/*
 * Armed when its own treasure is added, it adds the AddPurple slot refit to the next added unit
 * that has at least one power slot, then disables the treasure.
 */
using UnityEngine;
using Tool.Database;

public class TS_NextUnitAddPurple : TreasureSkill, IAddAUnit, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            count.Value = 1;
        }
    }
    public void OnAddAUnit(UnitData unitData)
    {
        // A unit without power slots leaves count at 1, so the effect waits for a later unit.
        if (count.Value == 1 && unitData.GetData().PowerSlot.Length > 0)
        {
            count.Value--;

            unitData.slotRefitTypes.Add(SlotRefitType.AddPurple);

            Blink();

            //袋子移除
            itemTreasure.DisableTreasure();
        }
    }
}
