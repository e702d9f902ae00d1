/*
 * Removes color slots of one color from the player ship. Check first makes sure enough slots of
 * that color exist.
 */
using System;
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Tool.Database;
using Utils;
using TMPro;
using DG.Tweening;
using Random = UnityEngine.Random;
using SRandom = System.Random;
using Febucci.UI;


public class OC_ColorSlotLose : OptionContent
{
    public override bool Check()
    {
        int numNow = 0;
        // Counts the slots that equal args[1].
        foreach (var color in ShipDatasManager.Instance().currentPlayerShipData.colorSlotList)
        {
            if (color == args[1])
            {
                numNow++;
            }
        }

        // With slots [A, A, B], args[1] = A and args[0] = 2, the count is 2 and 2 >= 2 passes;
        // args[0] = 3 fails.
        if (numNow >= args[0])
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void Do()
    {
        ShipDatasManager.Instance().currentPlayerShipData.SubColorSlotList_Normal
            (args[1],args[0]);
    }
}
