/// <summary>
/// When this unit loads a power whose value matches another power it already holds, it loads an
/// extra power of args[0] and shows the skill text. The other power may be a slot's live power or
/// an empty-data entry. The preview handler also compares against preview slot powers and preview
/// empty data. It then loads a preview extra power and shows no text. The compared values are read
/// from power, and the new power itself is skipped by reference.
/// </summary>
public class Skill_NewDouble : ShipUnitSkill, IPowerLoaded
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		// The inner break leaves only the empty-data loop, so flag is checked again to leave the
		// slot loop.
		bool flag = false;
		{
			foreach (ShipUnitSlot unitSlot in shipUnitController.unitSlots)
			{
				if (unitSlot.powerData != powerData && unitSlot.powerData != null && unitSlot.powerData.power == powerData.power)
				{
					flag = true;
					break;
				}
				if (unitSlot.emptyDatas.Count <= 0)
				{
					continue;
				}
				foreach (PowerData emptyData in unitSlot.emptyDatas)
				{
					if (emptyData != powerData && emptyData != null && emptyData.power == powerData.power)
					{
						flag = true;
						break;
					}
				}
				if (flag)
				{
					break;
				}
			}
		}
		if (flag)
		{
			// Loads one extra power per matching load, however many duplicates exist.
			shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
			SkillTextFlow();
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		bool flag = false;
		{
			foreach (ShipUnitSlot unitSlot in shipUnitController.unitSlots)
			{
				if (unitSlot.powerData != powerData && unitSlot.powerData != null && unitSlot.powerData.power == powerData.power)
				{
					flag = true;
					break;
				}
				if (unitSlot.powerDataPreview != powerData && unitSlot.powerDataPreview != null && unitSlot.powerDataPreview.power == powerData.power)
				{
					flag = true;
					break;
				}
				if (unitSlot.emptyDatas.Count > 0)
				{
					foreach (PowerData emptyData in unitSlot.emptyDatas)
					{
						if (emptyData != powerData && emptyData != null && emptyData.power == powerData.power)
						{
							flag = true;
							break;
						}
					}
					if (flag)
					{
						break;
					}
				}
				if (unitSlot.emptyDatasPreview.Count <= 0)
				{
					continue;
				}
				foreach (PowerData item in unitSlot.emptyDatasPreview)
				{
					if (item != powerData && item != null && item.power == powerData.power)
					{
						flag = true;
						break;
					}
				}
				if (flag)
				{
					break;
				}
			}
		}
		if (flag)
		{
			shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
		}
	}
}
