/*
 * Keeps every power held in this unit's slots at one shared value, the highest among them. Loading
 * a power raises all live powers to the running maximum. Each PowerData also gets Func as its
 * powerFunc, which reports the larger of its own value and the highest other value. RefreshSlot
 * runs through the slotChange event subscribed in InitBattleSkill. It reinstalls Func on all slot
 * powers and, when no preview is running, writes the shared maximum back. Preview passes only
 * install Func, so preview values come from it rather than being written.
 */
using System;
using UnityEngine.Events;
public class Skill_Mul : ShipUnitSkill, ILoadPower, IPowerLoadedAfterOver
{
	[CopyThis]
	private int max;

	public override void InitBattleSkill()
	{
		base.InitBattleSkill();
		// Listens for slot changes on every controller, and RefreshSlot filters to this unit.
		// RemoveBattleSkill removes a newly built delegate, which works because delegates to the
		// same method and target compare equal.
		Singleton<EventCenter>.Instance().AddEventListener(EventName.slotChange, new UnityAction<ShipUnitController>(RefreshSlot));
	}

	protected override void RemoveBattleSkill()
	{
		base.RemoveBattleSkill();
		Singleton<EventCenter>.Instance().RemoveEventListener(EventName.slotChange, new UnityAction<ShipUnitController>(RefreshSlot));
	}

	private void RefreshSlot(ShipUnitController target)
	{
		if (target != shipUnitController)
		{
			return;
		}
		// Hooks Func into live and preview powers alike, including the empty-data lists, so power
		// data placed in a slot reports the shared maximum.
		foreach (ShipUnitSlot unitSlot in shipUnitController.unitSlots)
		{
			if (unitSlot.powerData != null)
			{
				unitSlot.powerData.powerFunc = Func;
			}
			if (unitSlot.powerDataPreview != null)
			{
				unitSlot.powerDataPreview.powerFunc = Func;
			}
			foreach (PowerData emptyData in unitSlot.emptyDatas)
			{
				if (emptyData != null)
				{
					emptyData.powerFunc = Func;
				}
			}
			foreach (PowerData item in unitSlot.emptyDatasPreview)
			{
				if (item != null)
				{
					item.powerFunc = Func;
				}
			}
		}
		// Real values are written only outside preview; during preview they come solely from Func.
		// Example: live powers 2 and 4 both become 4.
		if (!Singleton<PreviewManager>.Instance().isPreviewing)
		{
			int maxPower = GetMaxPower();
			foreach (ShipUnitSlot unitSlot2 in shipUnitController.unitSlots)
			{
				if (unitSlot2.powerData != null)
				{
					unitSlot2.powerData._power = maxPower;
				}
				foreach (PowerData emptyData2 in unitSlot2.emptyDatas)
				{
					if (emptyData2 != null)
					{
						emptyData2._power = maxPower;
					}
				}
			}
		}
	}

	/// <summary>
	/// Never lowers a value: own _power 2 with a highest other power of 5 returns 5, and own 6 with
	/// others at 5 returns 6.
	/// </summary>
	private int Func(PowerData data)
	{
		int num = GetMaxPower(data);
		if (data._power < num)
		{
			return num;
		}
		return data._power;
	}

	public void OnLoadPower(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		powerData.powerFunc = Func;
		// Counts slots holding any power; SkillTextFlow runs on each iteration from the second
		// occupied slot onward.
		int num = 0;
		// Starts from the power just loaded, then takes the maximum over every slot's power data
		// and non-null empty data. Example: slots holding 2 and 5 plus a load of 3 give max 5, and
		// all three are set to 5.
		max = powerData._power;
		foreach (ShipUnitSlot unitSlot in shipUnitController.unitSlots)
		{
			if (unitSlot.powerData != null || unitSlot.emptyDatas.Count > 0)
			{
				num++;
			}
			if (num > 1)
			{
				SkillTextFlow();
			}
			if (unitSlot.powerData != null && unitSlot.powerData._power > max)
			{
				max = unitSlot.powerData._power;
			}
			if (unitSlot.emptyDatas.Count <= 0)
			{
				continue;
			}
			foreach (PowerData emptyData in unitSlot.emptyDatas)
			{
				if (emptyData != null && emptyData._power > max)
				{
					max = emptyData._power;
				}
			}
		}
		foreach (ShipUnitSlot unitSlot2 in shipUnitController.unitSlots)
		{
			if (unitSlot2.powerData != null)
			{
				unitSlot2.powerData._power = max;
			}
			if (unitSlot2.emptyDatas.Count <= 0)
			{
				continue;
			}
			foreach (PowerData emptyData2 in unitSlot2.emptyDatas)
			{
				if (emptyData2 != null)
				{
					emptyData2._power = max;
				}
			}
		}
	}

	public void OnLoadPowerPreview(PowerData powerData)
	{
		if (powerData.shipUnitController == shipUnitController)
		{
			powerData.powerFunc = Func;
		}
	}

	/// <summary>
	/// Returns the highest power on this unit other than powerData, or 0 for null input or no
	/// slots. powerData is excluded by reference from slot powerData and powerDataPreview, but not
	/// from the empty-data lists. In preview, a slot's preview power is read only when the slot has
	/// no live power, and preview empty data is included.
	/// </summary>
	private int GetMaxPower(PowerData powerData)
	{
		if (powerData == null)
		{
			return 0;
		}
		int num = 0;
		if (!Singleton<PreviewManager>.Instance().isPreviewing)
		{
			foreach (ShipUnitSlot unitSlot in shipUnitController.unitSlots)
			{
				if (unitSlot.powerData != null && unitSlot.powerData != powerData && num < unitSlot.powerData._power)
				{
					num = unitSlot.powerData._power;
				}
				if (unitSlot.emptyDatas.Count <= 0)
				{
					continue;
				}
				foreach (PowerData emptyData in unitSlot.emptyDatas)
				{
					if (num < emptyData._power)
					{
						num = emptyData._power;
					}
				}
			}
		}
		else
		{
			foreach (ShipUnitSlot unitSlot2 in shipUnitController.unitSlots)
			{
				if (unitSlot2.powerData != null && unitSlot2.powerData != powerData)
				{
					if (num < unitSlot2.powerData._power)
					{
						num = unitSlot2.powerData._power;
					}
				}
				else if (unitSlot2.powerDataPreview != null && unitSlot2.powerDataPreview != powerData && num < unitSlot2.powerDataPreview._power)
				{
					num = unitSlot2.powerDataPreview._power;
				}
				if (unitSlot2.emptyDatas.Count > 0)
				{
					foreach (PowerData emptyData2 in unitSlot2.emptyDatas)
					{
						if (num < emptyData2._power)
						{
							num = emptyData2._power;
						}
					}
				}
				if (unitSlot2.emptyDatasPreview.Count <= 0)
				{
					continue;
				}
				foreach (PowerData item in unitSlot2.emptyDatasPreview)
				{
					if (num < item._power)
					{
						num = item._power;
					}
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Same scan as GetMaxPower(PowerData), with nothing excluded.
	/// </summary>
	private int GetMaxPower()
	{
		int num = 0;
		if (!Singleton<PreviewManager>.Instance().isPreviewing)
		{
			foreach (ShipUnitSlot unitSlot in shipUnitController.unitSlots)
			{
				if (unitSlot.powerData != null && num < unitSlot.powerData._power)
				{
					num = unitSlot.powerData._power;
				}
				if (unitSlot.emptyDatas.Count <= 0)
				{
					continue;
				}
				foreach (PowerData emptyData in unitSlot.emptyDatas)
				{
					if (num < emptyData._power)
					{
						num = emptyData._power;
					}
				}
			}
		}
		else
		{
			foreach (ShipUnitSlot unitSlot2 in shipUnitController.unitSlots)
			{
				if (unitSlot2.powerData != null)
				{
					if (num < unitSlot2.powerData._power)
					{
						num = unitSlot2.powerData._power;
					}
				}
				else if (unitSlot2.powerDataPreview != null && num < unitSlot2.powerDataPreview._power)
				{
					num = unitSlot2.powerDataPreview._power;
				}
				if (unitSlot2.emptyDatas.Count > 0)
				{
					foreach (PowerData emptyData2 in unitSlot2.emptyDatas)
					{
						if (num < emptyData2._power)
						{
							num = emptyData2._power;
						}
					}
				}
				if (unitSlot2.emptyDatasPreview.Count <= 0)
				{
					continue;
				}
				foreach (PowerData item in unitSlot2.emptyDatasPreview)
				{
					if (num < item._power)
					{
						num = item._power;
					}
				}
			}
		}
		return num;
	}

	public void OnPowerLoadedAfterOver(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		// Re-applies the current maximum to every live slot power and non-null empty data of this
		// unit.
		int maxPower = GetMaxPower();
		foreach (ShipUnitSlot unitSlot in shipUnitController.unitSlots)
		{
			if (unitSlot.powerData != null)
			{
				unitSlot.powerData._power = maxPower;
			}
			foreach (PowerData emptyData in unitSlot.emptyDatas)
			{
				if (emptyData != null)
				{
					emptyData._power = maxPower;
				}
			}
		}
	}

	public void OnPowerLoadedAfterOverPreview(PowerData powerData)
	{
	}
}
