/// <summary>
/// Turns the global autoPower flag on when this treasure is added, and off on removal only if no
/// held treasure still has the same ID.
/// </summary>
public class TS_AutoPowerUp : TreasureSkill,IAdd {
    public void OnAdd(ItemTreasure itemTreasure) {
        if (this.itemTreasure == itemTreasure) {
            Define.defineValue.autoPower = true;
        }
    }

    public override void OnRemove() {
        base.OnRemove();
        foreach (var item in Singleton<ItemManager>.Instance().treasures) {
            if (item.dataTreasure.ID == dataTreasure.ID) {
                return;
            }
        }
        Define.defineValue.autoPower = false;
    }
}
