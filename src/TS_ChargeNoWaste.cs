/*
 * Sets the global chargeNoWast flag when this treasure is added, and clears it on removal only if
 * no held treasure shares its ID. The range hook marks units whose skill is ICharge.
 */
using System;

/// <summary>
/// 充能不会溢出
/// </summary>
public class TS_ChargeNoWaste : TreasureSkill , IAdd, IRangeEffectUnit {
    public void OnAdd(ItemTreasure itemTreasure) {
        if (this.itemTreasure == itemTreasure) {
            Define.defineValue.chargeNoWast = true;
        }
    }

    public override void OnRemove() {
        base.OnRemove();
        foreach (var item in Singleton<ItemManager>.Instance().treasures) {
            if (item.dataTreasure.ID == dataTreasure.ID) {
                return;
            }
        }
        Define.defineValue.chargeNoWast = false;
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action) {
        foreach (var item in GetShipUnits()) {
            if (item.skill is ICharge) {
                action.Invoke(item);
            }
        }
    }
}
