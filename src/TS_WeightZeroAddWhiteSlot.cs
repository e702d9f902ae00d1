/// <summary>
/// At battle start, adds one slot to each unit that has power slots but an equip limit of zero. The
/// range hook highlights the same units.
/// </summary>
public class TS_WeightZeroAddWhiteSlot : TreasureSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach (var unit in GetShipUnits())
        {
            if(unit.unitData.GetData().PowerSlot.Length != 0 && unit.unitData.GetEquiptLimit() == 0)
            {
                unit.AddSlotInBattle(1);
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.unitData.GetData().PowerSlot.Length != 0 && unit.unitData.GetEquiptLimit() == 0)
            {
                action.Invoke(unit);
            }
        }
    }
}
