/*
 * Counts full loads on own units and calls CreatePower each time the count reaches args[0], then
 * resets it to 0. The preview keeps its own counter. Both counters reset before battle start and
 * at battle end. The range covers own units whose skill implements ILoadFull.
 */
using System;
public class TS_EveryLoadFullCreatePower : TreasureSkill, ILoadFullListener, IBattleStartPreBefore, IBattleEnd, IRangeEffectUnit
{
    public void OnBattleEnd()
    {
        count.Value = 0;
        countPreview.Value = 0;
    }

    public void OnBattleStartPreBefore()
    {
        count.Value = 0;
        countPreview.Value = 0;
    }

    public void OnLoadFullListener(ShipUnitController shipUnitController, object source)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        count.Value++;
        // The comparison is >=, so a threshold of 0 or 1 fires on every full load.
        if (count.Value >= args[0])
        {
            count.Value = 0;
            CreatePower();
            Blink();
        }
    }

    public void OnLoadFullListenerPreview(ShipUnitController shipUnitController, object source)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        countPreview.Value++;
        if (countPreview.Value >= args[0])
        {
            countPreview.Value = 0;
            CreatePowerPreview();
            BlinkPreview();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.skill is ILoadFull)
            {
                action(unit);
            }
        }
    }
}
