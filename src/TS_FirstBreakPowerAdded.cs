using System;
//每回合第1次击破船舰时，船内炮台额外1点增幅（不需要有核心）
public class TS_FirstBreakPowerAdded : TreasureSkill, IBreak, IRangeEffectUnit, IPlayerTurnInit
{
    /// <summary>
    /// The first break of a turn gives all own cannons args[0] added power; once stays false until
    /// the next player turn.
    /// </summary>
    public void OnBreak()
    {
        if (!once.Value)
            return;
        once.Value = false;
        var cannons = GetShipCannons();
        foreach (var item in cannons)
        {
            item.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        }
    }

    /// <summary>
    /// Same as OnBreak, applied through the preview load.
    /// </summary>
    public void OnBreakPreview()
    {
        if (!oncePreview.Value)
            return;
        oncePreview.Value = false;
        var cannons = GetShipCannons();
        foreach (var item in cannons)
        {
            item.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
    }

    public void OnPlayerTurnInit()
    {
        once.Value = true;
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }
}
