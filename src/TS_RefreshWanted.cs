/*
 * Keeps the treasure's displayed count equal to the global wanted reroll count. Gaining a copy
 * adds args[0] rerolls, and removing one caps the total at args[0] per remaining copy. After
 * either change it re-enables the refresh button on whichever wanted view is active, the plain
 * panel or the one inside the boss fight history. It then copies the new count onto every other
 * treasure with the same treasureID. The wantedRefresh event, subscribed in InitNormalSkill and
 * dropped in RemoveNormalSkill, resyncs the count each time it fires.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class TS_RefreshWanted : TreasureSkill,
IAdd
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();

        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedRefresh, WantedRefresh);
        count.Value = Define.defineValue.enemyWantedRerollCount;
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedRefresh, WantedRefresh);
    }

    private void WantedRefresh()
    {
        count.Value = Define.defineValue.enemyWantedRerollCount;
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            // Copies stack: two copies with args[0] of 1 raise the global count by 2 in total.
            Define.defineValue.enemyWantedRerollCount += args[0];
            count.Value = Define.defineValue.enemyWantedRerollCount;
            // onBossSuccessive picks which panel hosts the wanted view, and the button is
            // refreshed only when that panel is active in the hierarchy.
            if (!Singleton<WantedManager>.Instance().wantedProcess.onBossSuccessive)
            {
                WantedPanel panel = Singleton<UIManager>.Instance().GetPanel<WantedPanel>(FilePath.wantedPanel);
                if (panel != null && panel.gameObject.activeInHierarchy)
                {
                    panel.ActiveRefreshButton();
                }
            }
            else
            {
                HistoryBossFight panel = Singleton<UIManager>.Instance().GetPanel<HistoryBossFight>(FilePath.historyBossFight);
                if (panel != null && panel.gameObject.activeInHierarchy)
                {
                    panel.wantedPanel.ActiveRefreshButton();
                }
            }
            // All copies share one global count, so every sibling copy is set to it, not just this
            // one.
            foreach (var v in Singleton<ItemManager>.Instance().treasures)
            {
                if (v != this.itemTreasure && this.itemTreasure.treasureID == v.treasureID && v.skill != null)
                {
                    v.skill.count.Value = Define.defineValue.enemyWantedRerollCount;
                }
            }
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // Counts the other copies of this treasure still held, leaving this one out.
        int total = 0;
        foreach (var v in Singleton<ItemManager>.Instance().treasures)
        {
            if (v != itemTreasure && itemTreasure.treasureID == v.treasureID)
            {
                total++;
            }
        }
        // Caps the global count at what the remaining copies grant. With args[0] of 2, two other
        // copies and a global count of 7, the limit is 4, so 7 - 4 is subtracted and 4 is left. A
        // count of 4 or less stays as it is.
        if (Define.defineValue.enemyWantedRerollCount > total * args[0])
        {
            Define.defineValue.enemyWantedRerollCount -= Define.defineValue.enemyWantedRerollCount - total * args[0];
        }


        if (!Singleton<WantedManager>.Instance().wantedProcess.onBossSuccessive)
        {
            WantedPanel panel = Singleton<UIManager>.Instance().GetPanel<WantedPanel>(FilePath.wantedPanel);
            if (panel != null && panel.gameObject.activeInHierarchy)
            {
                panel.ActiveRefreshButton();
            }
        }
        else
        {
            HistoryBossFight panel = Singleton<UIManager>.Instance().GetPanel<HistoryBossFight>(FilePath.historyBossFight);
            if (panel != null && panel.gameObject.activeInHierarchy)
            {
                panel.wantedPanel.ActiveRefreshButton();
            }
        }
        foreach (var v in Singleton<ItemManager>.Instance().treasures)
        {
            if (v != itemTreasure && itemTreasure.treasureID == v.treasureID && v.skill != null)
            {
                v.skill.count.Value = Define.defineValue.enemyWantedRerollCount;
            }
        }
    }
}
