/*
 * Overclocking this unit zeroes damage on both ships and ends the turn, and the unit then removes
 * itself at the next player turn start. When properties initialise, a damage replacement callback
 * is registered on every power data line container of both ships. That callback stays active while
 * either the real flag or the preview flag is 1. OnPlayerTurnInit unregisters it, clears the real
 * flag and removes the unit.
 */
using UnityEngine;

public class Skill_StopFight : ShipUnitSkill, IOverclock, IPlayerTurnInit, IBattleClear
{
    public override void OnInitProperty(bool upgrade = false)
    {
        base.OnInitProperty(upgrade);
        foreach(var pair in Singleton<BattleManager>.Instance().playerShip.powerDataLineContainers)
        {
            pair.Value.AddDamagedReplaces(ToZero);
        }
        foreach (var pair in Singleton<BattleManager>.Instance().enemyShip.powerDataLineContainers)
        {
            pair.Value.AddDamagedReplaces(ToZero);
        }
    }

    public void OnPlayerTurnInit()
    {
        if (num.Value == 1)
        {
            foreach (var pair in Singleton<BattleManager>.Instance().playerShip.powerDataLineContainers)
            {
                pair.Value.RemoveDamagedReplaces(ToZero);
            }
            foreach (var pair in Singleton<BattleManager>.Instance().enemyShip.powerDataLineContainers)
            {
                pair.Value.RemoveDamagedReplaces(ToZero);
            }
            num.Value = 0;

            shipController.RemoveUnit(shipUnitController);
        }
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        battleClearSelfRemoveListener = true;
    }

    public void OnBattleClear()
    {
        NormalBattleDynamicRemoves();
    }

    /// <summary>
    /// Example: with either flag at 1, a computed damage of 12 becomes 0; with both flags at 0, the
    /// 12 passes through unchanged.
    /// </summary>
    int ToZero(PowerDataLineContainer powerDataLineContainer, int result)
    {
        if(num.Value == 1 || numPreview.Value == 1)
        {
            return 0;
        }
        return result;
    }


    public void OnOverclock(PowerData powerData)
    {
        // A second overclock while already active is ignored, so EndTurn runs once per activation.
        if(num.Value == 1)
        {
            return;
        }
        num.Value = 1;
        EndTurn();
    }

    public void OnOverclockPreview(PowerData powerData)
    {
        if (numPreview.Value == 1)
        {
            return;
        }
        numPreview.Value = 1;
    }
}
