/// <summary>
/// When this treasure is added, appends a new bounty event built with 100 to the current wanted
/// process. If the inventory panel is open, its bounty event panel draws that event right away.
/// </summary>
public class TS_BountyShop : TreasureSkill,IAdd {
    public void OnAdd(ItemTreasure itemTreasure) {
        if (this.itemTreasure == itemTreasure) {
            BountyEventProcess bountyEventProcess = new(100);
            Singleton<WantedManager>.Instance().wantedProcess.bountyEvents.Add(bountyEventProcess);
            /// 如果是ing中 则是会直接渲染好
            InventoryPanel inventoryPanel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
            if (inventoryPanel != null) {
                inventoryPanel.bountyEventPanel.Refresh(bountyEventProcess);
            }
        }
    }
}
