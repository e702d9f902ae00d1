/*
 * After a power finishes loading on this unit, places a copy of the unit, with the same id and
 * level, on each empty surrounding cell through the player ship controller. Skill text shows only
 * if at least one replacement returned a unit. The preview path places preview copies, and
 * OnRangeEffectCell limits GetAroundCellsAction to cells with no unit.
 */
using System;
public class Skill_OpenFlower : ShipUnitSkill, IPowerLoadedAfter, IRangeEffectCell
{
	public void OnPowerLoadedAfter(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		bool flag = false;
		OnRangeEffectCell(delegate(ShipCell shipCell)
		{
			if ((shipController as PlayerShipController).ReplaceUnit(shipUnitController.unitData.id, shipUnitController.unitData.lv, shipCell.coor) != null)
			{
				flag = true;
			}
		});
		if (flag)
		{
			SkillTextFlow();
		}
	}

	public void OnPowerLoadedAfterPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		OnRangeEffectCell(delegate(ShipCell shipCell)
		{
			(shipController as PlayerShipController).ReplaceUnitPreview(shipUnitController.unitData.id, shipUnitController.unitData.lv, shipCell.coor);
		});
	}

	public void OnRangeEffectCell(Action<ShipCell> action)
	{
		GetAroundCellsAction(delegate(ShipCell shipCell)
		{
			if (shipCell.shipUnitController == null)
			{
				action(shipCell);
			}
		});
	}
}
