/// <summary>
/// Sets the global clickPool flag when this treasure is added, and clears it on removal only if no
/// held treasure still has the same ID.
/// </summary>
public class TS_ClickPool : TreasureSkill, IAdd {
    public void OnAdd(ItemTreasure itemTreasure) {
        if (this.itemTreasure != itemTreasure) {
            return;
        }
        Define.defineValue.clickPool = true;
    }

    public override void OnRemove() {
        base.OnRemove();
        foreach (var item in Singleton<ItemManager>.Instance().treasures) {
            if (item.dataTreasure.ID == dataTreasure.ID) {
                return;
            }
        }
        Define.defineValue.clickPool = false;
    }
}
