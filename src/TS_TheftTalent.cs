/*
 * Sets a talent global value from args[0] and args[1] when this treasure is added, and clears it
 * on removal unless another held treasure shares the same data ID. While the shop panel is active,
 * adding raises the steal counter and removing lowers it, and the panel's prices are refreshed so
 * the change shows at once.
 */
using UnityEngine;
using UnityEngine.Events;

public class TS_TheftTalent : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure != itemTreasure)
            return;
        
        SetTalentGlobalValue(args[0], args[1]);
        var panel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
        if (panel != null && panel.gameObject.activeInHierarchy)
        {
            Define.defineValue.talentSteal++;
            panel.RefreshPrice();
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // A second copy of this treasure keeps the global value in place, so removing one copy
        // leaves it untouched.
        foreach(var t in Singleton<ItemManager>.Instance().treasures)
        {
            if(t.dataTreasure.ID == this.dataTreasure.ID)
            {
                return;
            }
        }
        ClearTalentGlobalValue(args[0]);
        var panel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
        if (panel != null && panel.gameObject.activeInHierarchy)
        {
            // The counter is floored at zero when it is lowered.
            if(Define.defineValue.talentSteal > 0)
            {
                Define.defineValue.talentSteal--;
            }
            panel.RefreshPrice();
        }
    }
}
