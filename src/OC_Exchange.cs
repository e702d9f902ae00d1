/*
 * Changes the ship's maximum exchange count by args[0], which may be negative.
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


public class OC_Exchange : OptionContent
{
    public override bool Check()
    {
        // Rejects a result below zero: with a maximum of 2 and args[0] = -3, 2 + -3 = -1 fails.
        if (ShipDatasManager.Instance().currentPlayerShipData.maxExchange + args[0] < 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        ShipDatasManager.Instance().currentPlayerShipData.SetMaxExchange_Normal(args[0]);
    }
}
