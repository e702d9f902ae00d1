/*
 * Tracks the distinct power colors loaded onto this side's units during one player turn, and fails
 * the event once a turn reaches three colors. If it never fails, battle end adds extra event item
 * 950 to the current wanted entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BE_SimpleColor : BattleEventSkill, IPlayerTurnInit, IPowerLoaded, IBattleEnd
{
    private List<PowerColor> list = new List<PowerColor>();

    private bool succ = true;

    public void OnBattleEnd()
    {
        var process = WantedManager.Instance().wantedProcess;
        if (succ && process != null && process.currentWanted != null)
        {
            process.currentWanted.AddExtraEventItem(950);
        }
    }

    public void OnPlayerTurnInit()
    {
        // Clearing the list here makes the three-color limit apply per turn, not per battle; succ
        // is not reset, so a failure lasts the whole battle.
        list.Clear();
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        
        if (!IsSameFlag(powerData.shipUnitController)) return;

        if (powerData.from == null)
        {
            return;
        }

        if (powerData.from.powerController == null)
        {
            return;
        }

        foreach (var color in powerData.GetFromPowerColors().colorList)
        {
            if (!list.Contains(color))
            {
                list.Add(color);
            }
        }

        // Example: loads bringing color X, then X and Y, then Z give list counts of 1, 2 and 3, so
        // the third load fails the event.
        if (list.Count >= 3)
        {
            SetFail();
            succ = false;
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        
    }
}
