/*
 * Counts down through Buff_CountDown. When it fires, it deals args[0] to the player ship and then
 * damages its own ship by its current HP. damagePreview sits in the opposing controller's
 * staticDamagePreviews. It is recomputed after the player's turn and on every power change:
 * args[0] when the countdown count is 1 and the own ship is not predicted dead, otherwise 0.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using Lean.Localization;
using UnityEngine;

public class Skill_SelfDestruction : ShipUnitSkill, ICountDown,IBattleStart, IPlayerTurnEnd, IPowerChange
{
    [CopyThis]
    DynamicValue<int> damagePreview = new DynamicValue<int>(0);
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        OppositeController().staticDamagePreviews.Add(damagePreview);
    }
    public override void RemoveListener()
    {
        base.RemoveListener();
        if (OppositeController() != null)
        {
            OppositeController().staticDamagePreviews.Remove(damagePreview);
        }
    }

    public void OnBattleStart()
    {
        SkillTextFlowSpecial("SkillTextFlow/9512_1");
    }

    public void OnCountDown()
    {
        DamageMaker damageMaker = new DamageMaker(Singleton<BattleManager>.Instance().playerShip, shipController, args[0]);
        damageMaker.Damage();
        // The amount equals current HP, so the ship destroys itself after the strike.
        DamageMaker damageMaker_1 = new DamageMaker(shipController, shipController, shipController.shipData.currentHP);
        damageMaker_1.Damage();
        SkillTextFlowSpecial();
    }

    public void OnPlayerTurnEnd()
    {
        DamagePreview();
        // Yells when the countdown's num reads 1, i.e. one step before firing.
        if (GetBuff<Buff_CountDown>().num.Value == 1)
        {
            Yell("CustomYell/202_1");
        }
    }

    void DamagePreview()
    {
        var buff = GetBuff<Buff_CountDown>();
        // Without a countdown buff, the preview keeps its previous value.
        if (buff != null)
        {
            if (buff.count.Value == 1 && !HPBarPanel.IsDeadPreview(shipController))
            {  
                damagePreview.Value = args[0];
            }
            else
            {
                damagePreview.Value = 0;
            }
        }
    }

    public void OnPowerChange()
    {
        DamagePreview();
    }
}
