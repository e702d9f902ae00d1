/*
 * Sets talent global value args[0] to args[1] when this treasure is gained. Then, while a wanted
 * panel exists, it refreshes the first TA_TriTreasure talent found on the current pilot.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_SetTalentValue_DogBowl : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            SetTalentGlobalValue(args[0], args[1]);
        }
        // This test sits outside the identity check, so the refresh runs for every treasure added,
        // not only this one.
        if(Singleton<UIManager>.Instance().GetPanel<WantedPanel>(FilePath.wantedPanel) != null)
        {
            foreach (var v in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
            {
                if (v is TA_TriTreasure)
                {
                    (v as TA_TriTreasure).RefreshPanel();
                    return;
                }
            }
        }
    }
}
