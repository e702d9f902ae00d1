/// <summary>
/// Before battle starts, removes this unit and places a unit with id args[0], at this unit's level,
/// in every Empty cell of its row, and in its own cell if that cell is Equipped. The range effect
/// marks the row's Empty cells plus this unit's own cell.
/// </summary>
public class Skill_EquiptEmpty : ShipUnitSkill, IBattleStartPre, IRangeEffectCell
{
    public void OnBattleStartPre()
    {
        shipController.RemoveUnit(shipUnitController);
        foreach (var cell in GetShipCellsByLine(shipUnitController.coor.y))
        {
            if (cell.shipCellStatus == ShipCellStatus.Empty)
            {
                ((PlayerShipController)shipController).ReplaceUnit(args[0], shipUnitController.unitData.lv, cell.coor);
            }
            else if (cell.shipCellStatus == ShipCellStatus.Equipped && cell.coor == shipUnitController.coor)
            {
                ((PlayerShipController)shipController).ReplaceUnit(args[0], shipUnitController.unitData.lv, cell.coor);
            }
        }
        SkillTextFlow();
    }

    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        foreach (var cell in GetShipCellsByLine(shipUnitController.coor.y))
        {
            if (cell.shipCellStatus == ShipCellStatus.Empty || cell == shipUnitController.shipCell)
            {
                action(cell);
            }
        }
    }
}
