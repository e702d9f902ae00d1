/*
 * When loading is full, creates a 9-point white power and counts the fill against the current
 * round. At the next player pre-turn, it adds args[0] slots once for each fill counted in the
 * previous round.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_LoadFullCreateNineAddSlot : ShipUnitSkill, ILoadFull, IPlayerTurnPre
{
	[CopyThis(null)]
	private Dictionary<int, int> dic = new Dictionary<int, int>();

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		// Counts start empty on each controller init.
		dic.Clear();
	}
	public void OnLoadFull()
	{
		CreatePower(9, PowerColor.White);
		SkillTextFlow();
		int round = Singleton<BattleManager>.Instance().round;
		if (!dic.ContainsKey(round))
		{
			dic.Add(round, 1);
		}
		else
		{
			dic[round]++;
		}
	}

	public void OnLoadFullPreview()
	{
		CreatePowerPreview(9, PowerColor.White);
	}

	public void OnPlayerTurnPre()
	{
		foreach (KeyValuePair<int, int> item in dic)
		{
			// For example, two fills in round 3 give two AddSlotInBattle calls when the round is
			// 4.
			if (item.Key == Singleton<BattleManager>.Instance().round - 1)
			{
				for (int i = 0; i < item.Value; i++)
				{
					shipUnitController.AddSlotInBattle(args[0]);
				}
				SkillTextFlow();
				break;
			}
		}
	}
}
