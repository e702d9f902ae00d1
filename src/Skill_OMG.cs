/*
 * Counts powers loaded on this unit, and every sixth load resets the counter and loads an extra
 * power of args[0]. The counter num is shown by lighting the first num of five mod parts named "1"
 * to "5". Preview counts separately in numPreview and leaves the visuals alone.
 */
using System.Collections.Generic;
public class Skill_OMG : ShipUnitSkill, IPowerLoaded
{
	private List<UnityEngine.GameObject> list = new List<UnityEngine.GameObject>();

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		// Registers the counter in extraArgs.
		extraArgs.Add(num);
	}

	public override void InitControllerAfter()
	{
		list.Clear();
		// Finds parts "1" through "5"; Check(3) then shows the first three and hides the other
		// two.
		for (int i = 1; i < 6; i++)
		{
			list.Add(FindModPartByName(i.ToString()));
		}
		Check(num.Value);
	}

	public void OnPowerLoaded(PowerData powerData)
	{
		if (!(powerData.shipUnitController != shipUnitController))
		{
			num.Value++;
			// Reaching 6 resets to 0, so the following Check hides all five parts.
			if (num.Value >= 6)
			{
				num.Value = 0;
				shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
				SkillTextFlow();
			}
			Check(num.Value);
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (!(powerData.shipUnitController != shipUnitController))
		{
			numPreview.Value++;
			if (numPreview.Value >= 6)
			{
				numPreview.Value = 0;
				shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
			}
		}
	}

	private void Check(int num)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (i < num)
			{
				list[i].gameObject.SetActive(true);
			}
			else
			{
				list[i].gameObject.SetActive(false);
			}
		}
	}
}
