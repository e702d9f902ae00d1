/// <summary>
/// Before the player acts in battle round 3, adds 3 to the Buff_Triangle count of each unit whose
/// skill implements ITriangle. The range hook highlights the same units.
/// </summary>
public class TS_TiangleTurnThreeToTwo : TreasureSkill, IPlayerTurnPre, IRangeEffectUnit
{
    public void OnPlayerTurnPre()
    {
        if (IsBattleRoundEqualTo(3))
        {
            foreach (var unit in GetShipUnits())
            {
                if (unit.skill is ITriangle)
                {
                    // GetBuff is used without a null check, so each ITriangle unit must carry
                    // Buff_Triangle here.
                    unit.GetBuff<Buff_Triangle>().count.Value += 3;
                }
            }
            Blink();
        }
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
