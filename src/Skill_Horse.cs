/*
 * Shows this unit's total loaded power on a child TextMeshPro named Text. It refreshes when power
 * is loaded into this unit and blanks it at init and when loading is cleared. Preview loads leave
 * it unchanged.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;

public class Skill_Horse : ShipUnitSkill, IPowerLoaded, IClearLoadEnd
{
	private TextMeshPro text;

	public void OnClearLoadEnd()
	{
		if (text != null)
		{
			text.text = "";
		}
	}

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		text = FindModPartComponentByName<TextMeshPro>("Text");
		if (text != null)
		{
			text.text = "";
		}
	}
	public void OnPowerLoaded(PowerData powerData)
	{
		// Loads into other units are ignored.
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		if (text != null)
		{
			text.text = shipUnitController.powerDataContainer.TotalPower().ToString();
		}
	}
	public void OnPowerLoadedPreview(PowerData powerData)
	{
	}
}
