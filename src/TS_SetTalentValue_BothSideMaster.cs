/*
 * Works like the plain set-talent treasure, but uses args[1] as the key and args[0] as the value.
 * After the value is set on gain, and after it is cleared once no treasure with this data ID is
 * left, every TA_BothSideMaster talent of the current pilot is asked to Check.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_SetTalentValue_BothSideMaster : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            SetTalentGlobalValue(args[1], args[0]);
            // Check is called after the set, so it runs with the new value already in place.
            foreach (var v in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
            {
                if (v is TA_BothSideMaster)
                {
                    (v as TA_BothSideMaster).Check();
                }
            }
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // An early return here also skips the Check calls, because the value was left untouched.
        foreach (var v in Singleton<ItemManager>.Instance().treasures)
        {
            if (v.dataTreasure.ID == dataTreasure.ID)
            {
                return;
            }
        }
        // The clear uses args[1], the same key SetTalentGlobalValue used.
        ClearTalentGlobalValue(args[1]);
        foreach (var v in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
        {
            if (v is TA_BothSideMaster)
            {
                (v as TA_BothSideMaster).Check();
            }
        }
    }
}
