/*
 * Adds the AddPowerAdded slot refit when this treasure is added. It goes to every cannon item in
 * the inventory and to each equipped ship cell whose unit type is 1.
 */
using UnityEngine;

public class TS_AllCannonAdded : TreasureSkill, IAdd {


    public void OnAdd(ItemTreasure itemTreasure) {
        if (this.itemTreasure == itemTreasure) {
            foreach (var item in Singleton<ItemManager>.Instance().itemCannons) {
                item.unitData.slotRefitTypes.Add(SlotRefitType.AddPowerAdded);
            }
            InventoryPanel panel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
            if (panel != null) {
                panel.RefreshCannonInventory();
            }
            /// 战斗中
            var cells = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells();
            foreach (var item in cells) {
                if (item.unitData.GetData().Type == 1) {
                    item.unitData.slotRefitTypes.Add(SlotRefitType.AddPowerAdded);
                    // Re-equipping the cell with its own unit data applies the refit that was just
                    // added.
                    item.EquipShipUnit(item.unitData, true);
                }
            }
        }
    }

}
