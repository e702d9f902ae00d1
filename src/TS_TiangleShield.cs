/// <summary>
/// Grants args[0] battle shield when a triangle trigger comes from a unit that passes IsSameFlag.
/// The preview path only marks the shield heal for display. The range hook highlights units whose
/// skill implements ITriangle.
/// </summary>
public class TS_TiangleShield : TreasureSkill, ITriangleTriggerListener, IRangeEffectSelfUnit
{
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.skill is ITriangle)
            {
                action.Invoke(unit);
            }
        }
    }

    public void OnTriangleTriggerListener(ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            shipData.SetCurrentShield_Battle(args[0]);
            Blink();
        }
    }
    public void OnTriangleTriggerListenerPreview(ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            shipController.SignShieldHealPreview(args[0]);
            BlinkPreview();
        }
    }
}
