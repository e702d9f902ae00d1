/*
 * Covers args[0] distinct random player units with mist through a Skill_Mist and registers that
 * skill with a new MistAIC. Do picks the units and then subscribes. OnTurnCaculate advances the
 * mist and sets isOver, and the next player-turn init then ends the option through OnBattleClear.
 * SetPlayerAndEnemyTarget resets isOver, and Check requires at least args[0] player units.
 */
using Lean.Localization;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class BCO_Mist : BattleChoiceOption, ITurnCaculate, IPlayerTurnInit, IRangeEffectUnit
{
    Skill_Mist skill_Mist;
    MistAIC mistAIC;
    bool isOver;

    public override void SetPlayerAndEnemyTarget()
    {
        base.SetPlayerAndEnemyTarget();
        isOver = false;
    }

    public override bool Check()
    {
        if (GetPlayerShipUnits().Count < args[0])
        {
            return false;
        }
        return true;
    }


    public override void Do()
    {
        skill_Mist = new Skill_Mist();

        List<ShipUnitController> allControllers = GetPlayerShipUnits();

        // Each pass rebuilds the candidates without units already in skill_Mist.results, so no
        // unit is picked twice. Example: with args[0]=2 and units A, B, C, a first pick of B
        // leaves the second pick to A or C.
        for (int i = 0; i < args[0]; i++)
        {
            List<ShipUnitController> unitControllers = new();
            foreach (ShipUnitController item in allControllers)
            {

                if (!skill_Mist.results.ContainsKey(item))
                {
                    unitControllers.Add(item);
                }
            }
            ShipUnitController unitController = unitControllers.GetRandom("key_" + GetType().Name);
            // GetRandom is null-checked, so a pass whose candidate list is empty adds nothing.
            if (unitController != null)
            {
                skill_Mist.results.Add(unitController, skill_Mist.SetMist(unitController.transform.position));
            }
        }

        // Created after results are filled, because AddListener hands the finished skill_Mist to
        // it.
        mistAIC = new MistAIC();

        AddListener();
    }

    public override void AddListener()
    {
        base.AddListener();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculate, OnTurnCaculate);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnInit, OnPlayerTurnInit);
        // The null guards cover AddListener running when Do has not yet created these objects.
        if (mistAIC != null)
        {
            mistAIC.InitBattleSkill();
            if (skill_Mist != null)
            {
                mistAIC.mistskills.Add(skill_Mist);
            }
        }
    }
    public override void RemoveListener()
    {
        base.RemoveListener();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculate, OnTurnCaculate);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnInit, OnPlayerTurnInit);
        // Removes the mist and the MistAIC listeners along with the event handlers.
        if (skill_Mist != null)
        {
            skill_Mist.ClearMist();
        }
        if (mistAIC != null)
        {
            mistAIC.RemoveListener();
        }

    }
    public void OnTurnCaculate()
    {
        if (skill_Mist != null)
        {
            skill_Mist.OnTurnCaculate();
            // isOver is set only when a skill exists, so the mist lasts through one turn
            // calculation and is cleared at the following player-turn init.
            isOver = true;
        }
    }
    public void OnPlayerTurnInit()
    {
        if (isOver)
        {
            OnBattleClear();
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetPlayerShipUnits())
        {
            action(item);
        }
    }
}
