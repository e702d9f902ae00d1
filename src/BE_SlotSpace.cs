/*
 * Adds args[0] to every HP damage value, in both real damage and previews. It also registers a
 * StaticDamagePreviewExtra carrying args[0] on the opposite controller and on this skill's own
 * shipController, so their static previews include it. RemoveBattleSkill takes both entries off
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public class BE_SlotSpace : BattleEventSkill, IHPDamagePre
{
    ShipController target;
    StaticDamagePreviewExtra damagePreview;

    ShipController targetEnemy;
    StaticDamagePreviewExtra damagePreviewEnemy;

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        target = OppositeController();
        targetEnemy = shipController;

        // Each extra is built over that controller's own staticDamagePreviews list and kept in a
        // field, so the same instance can be removed later.
        damagePreview = new StaticDamagePreviewExtra(target.staticDamagePreviews, args[0]);
        damagePreviewEnemy = new StaticDamagePreviewExtra(targetEnemy.staticDamagePreviews, args[0]);
        target.staticDamagePreviewsExtra.Add(damagePreview);
        targetEnemy.staticDamagePreviewsExtra.Add(damagePreviewEnemy);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        if (target != null)
        {
            target.staticDamagePreviewsExtra.Remove(damagePreview);
        }
        if (targetEnemy != null)
        {
            targetEnemy.staticDamagePreviewsExtra.Remove(damagePreviewEnemy);
        }
    }

    public void OnHPDamagePre(ShipData shipData, DynamicValue<int> value)
    {
        // With args[0] = 2, a 5-point hit becomes 7; the preview hook below adds the same amount,
        // so shown and dealt damage agree.
        value.Value += args[0];
    }

    public void OnHPDamagePrePreview(ShipData shipData, DynamicValue<int> value)
    {
        value.Value += args[0];
    }


}
