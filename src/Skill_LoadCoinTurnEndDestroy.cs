/*
 * When power is loaded into this unit while a wanted process has a current wanted, adds args[0]
 * coins to it. Preview loads do nothing. The unit removes itself from its ship at the end of the
 * turn calculation.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_LoadCoinTurnEndDestroy : ShipUnitSkill, IPowerLoaded, ITurnCaculateEnd
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.currentWanted != null)
		{
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
            SkillTextFlow();
		}
	}
	public void OnPowerLoadedPreview(PowerData powerData)
	{
	}

	public void OnTurnCaculateEnd()
	{
		shipController.RemoveUnit(shipUnitController);
	}
}
