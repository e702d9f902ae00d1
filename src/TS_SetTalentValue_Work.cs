using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;


public class TS_SetTalentValue_Work : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            // The key is set with a "|TS" suffix, and the clear below uses the same key.
            SetTalentGlobalValue(args[0] + "|TS", args[1]);
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        foreach (var v in Singleton<ItemManager>.Instance().treasures)
        {
            if (v.dataTreasure.ID == dataTreasure.ID)
            {
                return;
            }
        }
        ClearTalentGlobalValue(args[0] + "|TS");
    }
}
