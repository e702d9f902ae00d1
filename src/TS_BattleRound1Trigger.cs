/*
 * Sets the global battleToFirstRoundTrigger flag when this treasure is added, and clears it on
 * removal only once no held treasure shares its ID.
 */
using UnityEngine;

public class TS_BattleRound1Trigger : TreasureSkill, IAdd {
    public void OnAdd(ItemTreasure itemTreasure) {
        if (this.itemTreasure == itemTreasure) {
            Define.defineValue.battleToFirstRoundTrigger = true;
        }
    }

    public override void OnRemove() {
        base.OnRemove();
        foreach (var item in Singleton<ItemManager>.Instance().treasures) {
            if (item.dataTreasure.ID == dataTreasure.ID) {
                return;
            }
        }
        Define.defineValue.battleToFirstRoundTrigger = false;
    }
}
