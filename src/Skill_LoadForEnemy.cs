/*
 * When a power is loaded into this unit, adds args[0] energy of colour args[1] to one random
 * opposite cannon that has an empty slot. During battle, the range effect covers every opposite
 * cannon.
 */
using System;
using System.Collections.Generic;
using Utils;

public class Skill_LoadForEnemy : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
	/// <summary>
	/// Rebuilt on every trigger and reused to avoid a new list allocation each time.
	/// </summary>
	private List<ShipUnitController> loadable = new List<ShipUnitController>();

	public void OnPowerLoaded(PowerData powerData)
	{
		if (!(powerData.shipUnitController != shipUnitController))
		{
			loadable.Clear();
			foreach (ShipUnitController shipCannon in OppositeShipCannons())
			{
				if (shipCannon.GetEmptySlotNum() > 0)
				{
					loadable.Add(shipCannon);
				}
			}
			// Nothing is loaded, yelled or shown if the pick is null.
			ShipUnitController random = loadable.GetRandom("key_" + GetType().Name);
			if (!(random == null))
			{
				// args[1] is stored as a number and cast to PowerColor.
				LoadEnery(random, args[0], (PowerColor)(int)args[1]);
				Yell("CustomYell/506_1", "CustomYell/506_2", "CustomYell/506_3");
				SkillTextFlowSpecial();
			}
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
	}

	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		if (!Singleton<BattleManager>.Instance().inBattle)
		{
			return;
		}
		foreach (ShipUnitController shipCannon in OppositeShip().shipData.GetShipCannons())
		{
			action(shipCannon);
		}
	}
}
