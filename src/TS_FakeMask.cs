/*
 * For units whose skill is Skill_ReplaceHand, lowers their Buff_Use count by one on their first
 * use each player turn. list records the units already handled and is cleared at turn init.
 */
using System;
using System.Collections.Generic;

//船内换手改造件额外+1次。（每回合只触发首个）
public class TS_FakeMask : TreasureSkill, IUseListener, IPlayerTurnInit
{
    List<ShipUnitController> list = new List<ShipUnitController>();
    public void OnPlayerTurnInit()
    {
        list.Clear();
    }
    public void OnUseListener(ShipUnitController shipUnitController, Action action)
    {
        if (list.Contains(shipUnitController))
        {
            return;
        }
        if (shipUnitController.skill is Skill_ReplaceHand skill)
        {
            var buff = shipUnitController.GetBuff<Buff_Use>();
            list.Add(shipUnitController);
            // Each unit gets the reduction once per turn, because it was listed just before.
            buff.count.Value--;
            Blink();
        }
    }

    public void OnUseListenerPreview(ShipUnitController shipUnitController, Action action)
    {
        // The preview checks list but does not add to it, and it lowers countPreview instead of
        // count.
        if (list.Contains(shipUnitController))
        {
            return;
        }
        if (shipUnitController.skill is Skill_ReplaceHand skill)
        {
            var buff = shipUnitController.GetBuff<Buff_Use>();
            buff.countPreview.Value--;
            Blink();
        }
    }

}
