/*
 * Adds args[0] to the global shop discount when gained and subtracts it when removed. The same
 * signed amount is passed to the shop panel when it is active.
 */
using UnityEngine;

public class TS_ShopDiscount : TreasureSkill, IAdd{
    public void OnAdd(ItemTreasure itemTreasure){
        if (this.itemTreasure == itemTreasure){
            Define.defineValue.shopDiscount += args[0];
            ShopPanel panel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
            if (panel != null && panel.gameObject.activeInHierarchy){
                panel.RefreshDiscount(args[0]);
            }
        }
    }

    public override void OnRemove(){
        base.OnRemove();

        // Each removed copy undoes exactly its own args[0], so gaining and then removing a copy
        // with args[0] of 10 nets zero.
        Define.defineValue.shopDiscount -= args[0];
        ShopPanel panel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
        if (panel != null && panel.gameObject.activeInHierarchy){
            panel.RefreshDiscount(-args[0]);
        }
    }
}
