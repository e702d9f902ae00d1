/*
 * Deals damage of args[0] once per empty slot on own units after each player turn ends, building
 * each DamageMaker from the enemy ship and this ship. Each update also keeps the opposite
 * controller's damage preview lists in step with that count. damagePreviews holds one shared entry
 * per counted slot, and each entry is added to both of target's static preview lists. Entries are
 * reused and zeroed rather than removed, until RemoveBattleSkill takes them all out.
 */
using System;
using System.Collections.Generic;
//副核装载后，船内无核心下，每有1空位，回合末受到1伤害
public class TS_EmptySeat : TreasureSkill, IPlayerTurnEndAfter, IUpdater
{
    /// <summary>
    /// This controller comes from OppositeController and its preview lists receive the entries. It
    /// is null until InitBattleSkill runs, and OnUpdater does nothing while it is null.
    /// </summary>
    ShipController target;
    List<DynamicValue<int>> damagePreviews = new List<DynamicValue<int>>();
    /// <summary>
    /// Holds the preview damage total from the last refresh, used to detect a change.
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
        // The pool only grows. With 5 entries and num = 3, entries 0 to 2 get args[0], entries 3
        // and 4 get 0, and pre becomes 3 × args[0].
        if (damagePreviews.Count < num)
        {
            int count = num - damagePreviews.Count;
            for (int i = 0; i < count; i++)
            {
                DynamicValue<int> dynamicValue = new DynamicValue<int>(0);
                target.staticDamagePreviews.Add(dynamicValue);
                target.staticDamagePreviewsTurnEnd.Add(dynamicValue);
                damagePreviews.Add(dynamicValue);
            }
        }
        int previewPre = pre;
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
        // The display event fires only when the total changed, not on every update.
        if (pre != previewPre)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
        }
    }
    public void OnPlayerTurnEndAfter()
    {
        // Zero empty slots means no damage at all.
        for (int i = 0; i < EmptyCount(); i++)
        {
            DamageMaker damageMaker = new DamageMaker(Singleton<BattleManager>.Instance().enemyShip, shipController, args[0]);
            damageMaker.Damage();
        }
    }
    int EmptyCount()
    {
        int num = 0;
        var shipUnits = GetShipUnits();
        foreach (var unit in shipUnits)
        {
            foreach (var slot in unit.unitSlots)
            {
                if (slot.powerData == null)
                {
                    num++;
                }
            }
        }
        return num;
    }

    int EmptyCountPreview()
    {
        int num = 0;
        var shipUnits = GetShipUnits();
        foreach (var unit in shipUnits)
        {
            foreach (var slot in unit.unitSlots)
            {
                // In preview, a slot counts as empty only if it has neither a real power nor a
                // preview power.
                if (slot.powerData == null && slot.powerDataPreview == null)
                {
                    num++;
                }
            }
        }
        return num;
    }

    public void OnUpdater()
    {
        if (target == null)
        {
            return;
        }
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            RefreshDamagePreview(EmptyCountPreview());
        }
        else
        {
            RefreshDamagePreview(EmptyCount());
        }
    }
}
