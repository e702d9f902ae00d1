/*
 * In OnPlayerTurnPreAfter, copies this unit's slot layout onto each unit found in the
 * Vector2Int.left direction whose data has at least one PowerSlot. Each target first has the power
 * data held in its slots removed, then its slot listeners removed and its slots cleared. Next, one
 * new ShipUnitSlot with the same rarity is built for each source slot and filled with clones of
 * that slot's power data and empty data. Finally the target's slot visuals are refreshed and
 * slotChange is raised for it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using Utils;

public class Skill_SetSlotSame : ShipUnitSkill, IPlayerTurnPreAfter , IRangeEffectUnit
{
	public void OnPlayerTurnPreAfter()
	{
		OnRangeEffectUnit(unit=> 
		{
			if(unit.unitData.GetData().PowerSlot.Length == 0) return;
			
			foreach (var item in unit.unitSlots)
			{
				if(item.powerData!=null)
				{
					unit.powerDataContainer.RemovePowerData(item.powerData);
				}
				// Looping over a copy keeps the enumeration valid even if RemovePowerData edits
				// emptyDatas.
				foreach (var emptyData in new List<PowerData>(item.emptyDatas))
				{
					unit.powerDataContainer.RemovePowerData(emptyData);
				}
			}
			unit.unitSlots.ForEach(slot => slot.RemoveListener());
			unit.unitSlots.Clear();
			foreach (var _slot in shipUnitController.unitSlots)
			{
				var slot = new ShipUnitSlot(_slot.rare , unit);
				if(_slot.powerData!=null)
				{
					var clone = _slot.powerData.Clone() as PowerData;
					slot.powerData = clone;
					clone.slot = slot;
					unit.powerDataContainer.powerDatas.Add(clone);
					foreach (var item in unit.powerDataContainer.powerDatas)
					{
						item.shipUnitController = unit;
					}
				}

				foreach (var emptySlot in _slot.emptyDatas)
				{
					var cloneEmptyData = emptySlot.Clone() as PowerData;
					slot.emptyDatas.Add(cloneEmptyData);
					cloneEmptyData.slot = slot;
					unit.powerDataContainer.powerDatas.Add(cloneEmptyData);
					foreach (var item in unit.powerDataContainer.powerDatas)
					{
						item.shipUnitController = unit;
					}
				}

				unit.unitSlots.Add(slot);
			}
			unit.shipUnitVisual.RefreshSlots();
			Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.slotChange,unit);
		});
		SkillTextFlow();
	}

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit=> 
		{
			action(unit);
		},ShipUnitTag.NoLimit,Vector2Int.left);
    }
}
