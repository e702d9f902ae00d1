/*
 * Grants extra player turns. OnPlayerTurnInit sets num to 1, and the next OnPlayerTurn resets it
 * and raises the full chain of player turn events, playerTurnPre through playerTurnAfterOver,
 * args[0] times. OnRangeEffectUnit reports the other units whose skills listen to playerTurnPre,
 * playerTurnPreAfter or playerTurn.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using Utils;
using DG.Tweening;

public class Skill_SetTurn : ShipUnitSkill , IPlayerTurnInit , IRangeEffectUnit , IPlayerTurn
{
    public void OnPlayerTurn()
    {
        if(num.Value != 1)return;
        // num is reset before the loop, so a nested playerTurn event that reaches this skill
        // returns early instead of starting another round of extra turns.
        num.Value = 0;

        for (int i = 0; i < args[0]; i++)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnPre);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnPreAfter);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnStart);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurn);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnAfter);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnAfterOver);
        }

        SkillTextFlow();
    }

    public void OnPlayerTurnInit()
    {
        num.Value = 1;
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
		foreach (var unit in GetShipUnits())
		{
			if(unit != shipUnitController)
			{
				if(unit.skill is IPlayerTurnPre || unit.skill is IPlayerTurnPreAfter || unit.skill is IPlayerTurn)
				{
					action(unit);
				}
			}
		}
    }
}
