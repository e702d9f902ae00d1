/*
 * The first full load on an own unit calls TriggerLoadFullTwice on it. num becomes 1 only when
 * that call returns true, so a failed attempt leaves the chance open for a later full load. The
 * chance is restored at each battle-start reset. The preview mirrors this with numPreview and
 * TriggerLoadFullTwicePreview. The range is own units whose skill implements ILoadFull.
 */
using System;
//回合中首次装载满额改造槽会额外进行1次相同装载（船内）
public class TS_FirstFullLoadTwice : TreasureSkill, ILoadFullListener, IBattleStartPreBefore, IRangeEffectUnit
{
    public void OnBattleStartPreBefore()
    {
        num.Value = 0;
        numPreview.Value = 0;
    }
    public void OnLoadFullListener(ShipUnitController shipUnitController, object source)
    {
        if (num.Value == 0 && IsSameFlag(shipUnitController))
        {
            // Full loads whose source is this skill, or any other TS_FirstFullLoadTwice, are
            // ignored. This way a repeated load cannot set off a further repeat.
            if (source == this)
            {
                return;
            }
            if (source is TS_FirstFullLoadTwice)
            {
                return;
            }
            if (TriggerLoadFullTwice(shipUnitController))
            {
                num.Value = 1;
                Blink();
            }
        }
    }

    public void OnLoadFullListenerPreview(ShipUnitController shipUnitController, object source)
    {
        if (numPreview.Value == 0 && IsSameFlag(shipUnitController))
        {
            if (source == this)
            {
                return;
            }
            if (source is TS_FirstFullLoadTwice)
            {
                return;
            }
            // Same rule as the real path: numPreview is set only when the preview trigger reports
            // success.
            if (TriggerLoadFullTwicePreview(shipUnitController))
            {
                numPreview.Value = 1;
                BlinkPreview();
            }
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
