/// <summary>
/// Sets a flag when a same-side unit fires a tri-color trigger, and after turn calculation ends
/// creates one blue power while the flag is set. The flag lives in count and only OnClearLoadEnd
/// resets it, so once set it produces a power after each turn calculation until a clear-load. The
/// turnCaculateEndAfter listener is added in InitBattleSkill and removed in RemoveBattleSkill, so
/// the two must stay paired.
/// </summary>
public class TS_TriColoredCaculateEndBlue : TreasureSkill, ITriColorTriggerListener, IRangeEffectSelfUnit, IClearLoadEnd
{
    public void OnClearLoadEnd()
    {
        count.Value = 0;
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.skill is ITriColor)
            {
                action.Invoke(unit);
            }
        }
    }

    public void OnTriColorTriggerListener(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
            return;

        count.Value = 1;
        Blink();
    }

    public void OnTriColorTriggerListenerPreview(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
            return;

        // The preview writes only countPreview and leaves the real flag untouched.
        countPreview.Value = 1;
        BlinkPreview();
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculateEndAfter, OnTurnCaculateEndAfter);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculateEndAfter, OnTurnCaculateEndAfter);
    }

    public void OnTurnCaculateEndAfter()
    {
        if(count.Value == 1)
        {
            CreatePower(1, PowerColor.Blue, true, false);
            Blink();
        }
    }
}
