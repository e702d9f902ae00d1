/*
 * Gives a cannon extra PowerExtra power of args[0] when it receives power while another cannon on
 * the ship shares its unit id. OnPowerLoaded boosts matching loads and records them in powerDatas.
 * OnPowerLoadedAfterOver boosts only matching loads not recorded there, so a load boosted in the
 * first hook is not boosted again in the second. The preview hooks mirror this with
 * powerDatasPreview.
 */
using System.Collections.Generic;

public class TA_SameLoadOtherPower : TalentSkill, IPowerLoaded, IPowerLoadedAfterOver, IPreviewStart, IPreviewEnd
{
	/// <summary>
	/// Scratch result of the same-id search, reset before each search.
	/// </summary>
	private bool check;

	private List<PowerData> powerDatas = new List<PowerData>();

	private List<PowerData> powerDatasPreview = new List<PowerData>();

	public void OnPowerLoaded(PowerData powerData)
	{
		// Only loads onto cannons passing IsSameFlag are considered.
		if (!IsSameFlag(powerData.shipUnitController) || powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
		{
			return;
		}
		check = false;
		foreach (ShipUnitController shipCannon in GetShipCannons())
		{
			// The inequality excludes the loaded cannon itself, so a lone cannon never matches,
			// while two cannons with the same id both qualify.
			if (shipCannon.unitData.id == powerData.shipUnitController.unitData.id && shipCannon != powerData.shipUnitController)
			{
				check = true;
				break;
			}
		}
		if (check)
		{
			powerDatas.Add(powerData);
			// The extra load is PowerExtra.
			powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (!IsSameFlag(powerData.shipUnitController) || powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
		{
			return;
		}
		check = false;
		foreach (ShipUnitController shipCannon in GetShipCannons())
		{
			if (shipCannon.unitData.id == powerData.shipUnitController.unitData.id && shipCannon != powerData.shipUnitController)
			{
				check = true;
				break;
			}
		}
		if (check)
		{
			powerDatasPreview.Add(powerData);
			powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
		}
	}

	public void OnPowerLoadedAfterOver(PowerData powerData)
	{
		if (!IsSameFlag(powerData.shipUnitController) || powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon || powerDatas.Contains(powerData))
		{
			return;
		}
		check = false;
		foreach (ShipUnitController shipCannon in GetShipCannons())
		{
			if (shipCannon.unitData.id == powerData.shipUnitController.unitData.id && shipCannon != powerData.shipUnitController)
			{
				check = true;
				break;
			}
		}
		if (check)
		{
			powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
		}
	}

	public void OnPowerLoadedAfterOverPreview(PowerData powerData)
	{
		if (!IsSameFlag(powerData.shipUnitController) || powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon || powerDatasPreview.Contains(powerData))
		{
			return;
		}
		check = false;
		foreach (ShipUnitController shipCannon in GetShipCannons())
		{
			if (shipCannon.unitData.id == powerData.shipUnitController.unitData.id && shipCannon != powerData.shipUnitController)
			{
				check = true;
				break;
			}
		}
		if (check)
		{
			powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
		}
	}

	public void OnPreviewStart(ShipUnitController shipUnitController)
	{
		// Clearing at both preview start and end keeps one preview's recorded loads from
		// suppressing boosts in the next preview.
		powerDatasPreview.Clear();
	}

	public void OnPreviewEnd()
	{
		powerDatasPreview.Clear();
	}
}
