/*
 * Turns on the shared pool flag when gained, and turns it off on removal once no treasure with
 * this data ID remains. Each change refreshes the banner panel's color slot numbers when that
 * panel is active and has a color slot.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class TS_SharePool : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure != itemTreasure)
        {
            return;
        }
        Define.defineValue.sharedPool = true;
        BannerPanel panel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
        // activeSelf reads only the panel's own active flag, not its parents'.
        if (panel != null && panel.gameObject.activeSelf && panel.colorSlot != null)
        {
            panel.colorSlot.RefreshNums();
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();

        // Another held copy keeps the pool shared, so the flag and the display stay as they are.
        foreach (var v in Singleton<ItemManager>.Instance().treasures)
        {
            if (v.dataTreasure.ID == dataTreasure.ID)
            {
                return;
            }
        }

        Define.defineValue.sharedPool = false;

        BannerPanel panel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);

        if (panel != null && panel.gameObject.activeSelf && panel.colorSlot != null)
        {
            panel.colorSlot.RefreshNums();
        }
    }
}
