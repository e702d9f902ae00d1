/*
 * After a same-flag ship moves, it grants one battle exchange. The moved-after and
 * moved-after-preview events are subscribed when the battle skill starts and unsubscribed on
 * removal, so these two overrides must stay paired.
 */
using Tool.Database;
using UnityEngine;
public class TS_MoveExchangeRecover : TreasureSkill, IMoveAfter
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();

        Singleton<EventCenter>.Instance().AddEventListener<ShipController, int>(EventName.movedAfter, OnMoveAfter);
        Singleton<EventCenter>.Instance().AddEventListener<ShipController, int>(EventName.movedAfterPreview, OnMoveAfterPreview);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        // Removal must use the same event names and delegates as the Add calls, or the handlers
        // keep firing after the skill is gone.
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipController, int>(EventName.movedAfter, OnMoveAfter);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipController, int>(EventName.movedAfterPreview, OnMoveAfterPreview);
    }

    public void OnMoveAfter(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController)) return;

        shipController.shipData.SetExchange_Battle(1);
        Blink();
    }

    public void OnMoveAfterPreview(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController)) return; 

        // The preview passes the ship's previewCurrentExchange by reference instead of changing
        // the real exchange count.
        shipController.shipData.SetExchange_BattlePreview(ref shipController.previewCurrentExchange, 1);
        BlinkPreview();
    }
}
