/*
 * Sets talent global value args[0] to args[1] when gained, and clears it on removal only once
 * ItemManager's treasures hold no entry with this data ID.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_SetTalentValue : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            SetTalentGlobalValue(args[0], args[1]);
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // Any remaining treasure with the same data ID keeps the value set.
        foreach (var v in Singleton<ItemManager>.Instance().treasures)
        {
            if (v.dataTreasure.ID == dataTreasure.ID)
            {
                return;
            }
        }
        ClearTalentGlobalValue(args[0]);
    }
}
