/*
 * When the turn-calculation-end event fires, deals damage equal to this enemy ship's break count.
 * A preview of that damage is kept in the opposing controller's static damage previews. The
 * preview is added at init and removed in RemoveListener, while the event listener follows the
 * battle skill's init and removal. Enemy turns after round one yell when the ship is not in a
 * break turn.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_EndCaculateDamageByBreak : ShipUnitSkill, IPowerChange, IEnemyTurn
{
    /// <summary>
    /// This object is added to and removed from the opposing controller's staticDamagePreviews.
    /// </summary>
    [CopyThis]private DynamicValue<int> damagePreview = new DynamicValue<int>(0);
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        OppositeController().staticDamagePreviews.Add(damagePreview);
    }
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculateEndAfterOver,TurnCaculateEndAfterOver);
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculateEndAfterOver, TurnCaculateEndAfterOver);
    }
    public override void RemoveListener()
    {
        base.RemoveListener();
        // OppositeController may be null at this point, in which case the removal is skipped.
        if (OppositeController() != null)
        {
            OppositeController().staticDamagePreviews.Remove(damagePreview);
        }
    }
    public void TurnCaculateEndAfterOver()
    {
        int count = ((EnemyShipController)shipController).breakSystem.breakCount.Value;
        // Zero breaks deal nothing; with 3 breaks, 3 is passed to the DamageMaker as the count.
        if (count > 0)
        {
            DamageMaker damageMaker = new DamageMaker(OppositeController(), shipController, count, null);

            damageMaker.Damage(true);

            this.SkillTextFlowSpecial();
        }
    }

    public void OnPowerChange()
    {
        // Adds the previewed break value to the current count and clamps at 0. For example, 2
        // breaks with a preview of -3 gives -1, which shows 0. A ship previewed as dead shows 0.
        int realCount = ((EnemyShipController)shipController).breakSystem.breakCount.Value + HPBarPanel.CurrentBreakCountPreview(shipController);
        damagePreview.Value = realCount > 0 ? realCount : 0;
        if (HPBarPanel.IsDeadPreview(shipController))
        {
            damagePreview.Value = 0;
        }
    }

    public void OnEnemyTurn()
    {
        if (BattleManager.Instance().round != 1 && !((EnemyShipController)shipController).breakSystem.breakTurn)
        {
            Yell("CustomYell/508_1","CustomYell/508_2","CustomYell/508_3");
        }
    }
}
