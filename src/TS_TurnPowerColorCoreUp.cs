/*
 * After the player turn, collects the power color weights whose highest color is below Black and
 * raises the color of one picked at random. The cooldown list is searched only when the main list
 * yields none, and nothing changes if both are empty. The random key is built from the class name.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class TS_TurnPowerColorCoreUp : TreasureSkill, IPlayerTurnAfter
{
    public void OnPlayerTurnAfter()
    {
        var list = new List<PowerColorWeight>();
        foreach (var pcw in Singleton<PowerManager>.Instance().powerColorCore.powerColorWeights)
        {
            if(pcw.powerColors.GetHighestColor() < PowerColor.Black)
            {
                list.Add(pcw);
            }
        }
        
        if(list.Count == 0)
        {
            foreach (var pcw in Singleton<PowerManager>.Instance().powerColorCore.powerColorWeightsCD)
            {
                if(pcw.powerColors.GetHighestColor() < PowerColor.Black)
                {
                    list.Add(pcw);
                }
            }
        }

        if (list.Count == 0)
            return;

        list.GetRandom("key_" + this.GetType().Name).powerColors.ColorUp();
        Blink();
    }
}
