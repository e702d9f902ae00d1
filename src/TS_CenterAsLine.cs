/*
 * Sets the global shipCenterAsLine flag when this treasure is added, and clears it on removal only
 * when no held treasure shares its ID. The range hook marks all center cells.
 */
using System;

public class TS_CenterAsLine : TreasureSkill, IAdd, IRangeEffectCell {
    public void OnAdd(ItemTreasure itemTreasure) {
        if (this.itemTreasure == itemTreasure) {
            Define.defineValue.shipCenterAsLine = true;
        }
    }

    public override void OnRemove() {
        base.OnRemove();
        foreach (var item in Singleton<ItemManager>.Instance().treasures) {
            if (item.dataTreasure.ID == dataTreasure.ID) {
                return;
            }
        }
        Define.defineValue.shipCenterAsLine = false;
    }

    public void OnRangeEffectCell(Action<ShipCell> action) {
        foreach (var item in GetShipCenterCell()) {
            action.Invoke(item);
        }
    }
}
