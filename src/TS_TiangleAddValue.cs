/// <summary>
/// At battle start, adds one to the Buff_Triangle count of each ship unit that carries that buff.
/// The range hook highlights units whose skill implements ITriangle.
/// </summary>
public class TS_TiangleAddValue : TreasureSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach (var unit in GetShipUnits())
        {
            var buff = unit.GetBuff<Buff_Triangle>();
            if (buff != null)
            {
                buff.count.Value += 1;
            }
        }
        Blink();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.skill is ITriangle)
            {
                action.Invoke(unit);
            }
        }
    }
}
