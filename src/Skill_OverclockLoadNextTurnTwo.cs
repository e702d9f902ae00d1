/*
 * Counts this unit's overclocks per battle round. At the next player turn it creates two powers
 * for each overclock of the previous round and resets the sprite. Example: two overclocks in round
 * 3 give four powers on round 4's player turn. Preview does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
public class Skill_OverclockLoadNextTurnTwo : ShipUnitSkill, IOverclock, IPlayerTurn
{
	[CopyThis]
	private Dictionary<int, int> dic = new Dictionary<int, int>();

	private Sprite normal;

	private Sprite active;

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		normal = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_premeditation");
		active = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_premeditation_active");
		dic.Clear();
	}

	public void OnPlayerTurn()
	{
		foreach (KeyValuePair<int, int> item in dic)
		{
			if (item.Key == Singleton<BattleManager>.Instance().round - 1)
			{
				for (int i = 0; i < item.Value * 2; i++)
				{
					CreatePower();
				}
				ChangeSprite(normal, 0);
				SkillTextFlow();
			}
		}
	}

	public void OnOverclock(PowerData powerData)
	{
		int value = Singleton<BattleManager>.Instance().round;
		if (!dic.ContainsKey(value))
		{
			dic.Add(value, 1);
		}
		else
		{
			dic[value]++;
		}
		ChangeSprite(active, 0);
		SkillTextFlow();
	}

	public void OnOverclockPreview(PowerData powerData)
	{
	}
}
