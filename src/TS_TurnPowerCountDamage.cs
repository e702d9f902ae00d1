/*
 * At player turn end, deals args[0] damage once for each power left in hand, and keeps a damage
 * preview on the opposing ship in step with the hand size. The preview entries are
 * DynamicValue<int> objects shared with the target's two static preview lists. damagePreviews owns
 * them so RemoveBattleSkill can take them out again. InitBattleSkill must run first to set target,
 * and OnLateUpdater does nothing until it is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class TS_TurnPowerCountDamage : TreasureSkill, IPlayerTurnEndAfter, ILateUpdater
{
    List<DynamicValue<int>> damagePreviews = new List<DynamicValue<int>>();
    ShipController target;
    /// <summary>
    /// pre holds the last total preview damage and is used to fire the refresh event only when the
    /// total changes.
    /// </summary>
    int pre;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        target = OppositeController();
        damagePreviews.Clear();
        pre = 0;
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        // Entries are removed only if target was set, since they were added to its lists.
        if (target != null)
        {
            foreach (var item in damagePreviews)
            {
                target.staticDamagePreviews.Remove(item);
                target.staticDamagePreviewsTurnEnd.Remove(item);
            }
            damagePreviews.Clear();
            pre = 0;
        }
    }

    void RefreshDamagePreview(int num)
    {
        // The list only grows: entries beyond num are set to zero, not removed. With args[0] of 5,
        // going from 3 hand powers to 1 leaves values 5, 0, 0, and pre drops from 15 to 5, which
        // fires the event.
        if (damagePreviews.Count < num)
        {
            var addCount = num - damagePreviews.Count;
            for (int i = 0; i < addCount; i++)
            {
                var dv = new DynamicValue<int>(0);
                target.staticDamagePreviews.Add(dv);
                target.staticDamagePreviewsTurnEnd.Add(dv);
                damagePreviews.Add(dv);
            }
        }
        var preTemp = pre;
        pre = 0;
        for (int i = 0; i < damagePreviews.Count; i++)
        {
            if (i < num)
            {
                damagePreviews[i].Value = args[0];
                pre += args[0];
            }
            else
            {
                damagePreviews[i].Value = 0;
            }
        }
        if(pre != preTemp)
            Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
    }
    public void OnPlayerTurnEndAfter()
    {
        for (int i = 0; i < Singleton<PowerManager>.Instance().GetHandPowersNum(); i++)
        {
            DamageMaker damageMaker = new DamageMaker(Singleton<BattleManager>.Instance().enemyShip, shipController, args[0], null);
            damageMaker.Damage(true);
        }
    }

    public void OnLateUpdater()
    {
        if (target == null)
            return;

        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            var count = Singleton<PowerManager>.Instance().GetHandPowersNumPreview();
            // A power that is being dragged and has no load info, or whose load is not over,
            // counts as one more hand power in the preview.
            if (PowerController.draggingPowerController != null)
            {
                if (PowerController.draggingPowerController.energyData.energyDataLoadInfo == null)
                {
                    count++;
                }
                else if (!PowerController.draggingPowerController.energyData.energyDataLoadInfo.loadOver)
                {
                    count++;
                }
            }
            RefreshDamagePreview(count);
        }
        else
        {
            RefreshDamagePreview(Singleton<PowerManager>.Instance().GetHandPowersNum());
        }
    }
}
