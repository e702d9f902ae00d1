/// <summary>
/// Before battle start, stores in num the ship's unused load capacity, which is the load limit
/// minus the units' equip limits. At battle start, if num is positive, loads that much added power
/// into each cannon; a limit of 10 with 7 used gives 3 per cannon.
/// </summary>
public class TS_UnloadLimitAdded : TreasureSkill, IBattleStartPreBefore, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        if(num.Value > 0)
        {
            foreach (var unit in GetShipCannons())
            {
                unit.LoadPower(new PowerData(PowerDataType.PowerAdded, num.Value), false);
            }
            Blink();
        }
    }

    public void OnBattleStartPreBefore()
    {
        num.Value = shipData.shipLoadLimit - shipData.GetShipUnitsEquiptLimits();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannons())
        {
            action.Invoke(unit);
        }
    }
}
