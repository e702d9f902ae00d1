/*
 * On each player-turn-pre, loads PowerAdded of args[0] into every ship cannon only when the battle
 * round equals 3. It also shows round-marker mod parts named "1", "2" and "3" as rounds pass.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Skill_AddedAllByTurnThree : ShipUnitSkill,IPlayerTurnPre,IRangeEffectUnit
{
    List<GameObject> list= new List<GameObject>();
    public override void InitControllerAfter()
    {
        base.InitControllerAfter();
        // Parts are collected in name order, and collection stops at the first name that is not
        // found.
        for (int i = 1; i <= 3; i++)
        {
            var go = FindModPartByName(i.ToString());
            if(go == null)
            {
                return;
            }
            list.Add(go);
        }
    }

    public void OnPlayerTurnPre()
    {
        if (IsBattleRoundEqualTo(3))
        {
            OnRangeEffectUnit((unit)=>
            {
                unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
            });
            SkillTextFlow();
        }

        // With no parts collected, only the round-3 power effect applies.
        if(list.Count == 0)
        {
            return;
        }

        // From round 3 on, all three parts are shown. Round 1 shows the first part and round 2 the
        // first two, so round 2 activates list[0] and list[1].
        if (IsBattleRoundGreaterEqualTo(3))
        {
            list[0].gameObject.SetActive(true);
            list[1].gameObject.SetActive(true);
            list[2].gameObject.SetActive(true);
            return;
        }

        if(Singleton<BattleManager>.Instance().round == 1)
        {
            list[0].gameObject.SetActive(true);
        }
        if (Singleton<BattleManager>.Instance().round == 2)
        {
            list[0].gameObject.SetActive(true);
            list[1].gameObject.SetActive(true);
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannons())
        {
            action.Invoke(unit);
        }

    }
}
