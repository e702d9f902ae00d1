/*
 * At the end of turn calculation, adds one to the Buff_Times count of each unit, except units that
 * fired a times trigger since the last player-turn start or clear-load. OnTimesListener fills
 * triggerUnits with same-side units, and the turn-init and clear-load hooks empty it.
 */
using System.Collections.Generic;

public class TS_TimesUpTimeByTurn : TreasureSkill, ITimesListener, ITurnCaculateEnd, IClearLoadEnd, IPlayerTurnInit
{
    List<ShipUnitController> triggerUnits = new List<ShipUnitController>();
    public void OnTurnCaculateEnd()
    {
        foreach (var unit in GetShipUnits())
        {
            var buff = unit.GetBuff<Buff_Times>();
            if (buff != null && !triggerUnits.Contains(unit))
            {
                buff.count.Value += 1;
            }
        }
        Blink();
    }

    public void OnPlayerTurnInit() 
    {
        triggerUnits.Clear();
    }
    public void OnClearLoadEnd()
    {
        triggerUnits.Clear();
    }

    public void OnTimesListener(ShipUnitController shipUnitController, System.Action action)
    {
        if (!IsSameFlag(shipUnitController))
            return;

        triggerUnits.Add(shipUnitController);
    }
    /// <summary>
    /// The preview does nothing, so preview runs never mark a unit as triggered.
    /// </summary>
    public void OnTimesListenerPreview(ShipUnitController shipUnitController, System.Action action)
    {

    }
}
