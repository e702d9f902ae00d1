/*
 * Changes HP by args[0] percent of max HP. The amount is computed once at init and reused by Check
 * and Do.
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


public class OC_HPPercentage : OptionContent
{
    int hp;
    public override void OnOptionInit(ref string des)
    {
        // The product is divided by 100 and truncated: args[0] = 30 and maxHP = 55 give 1650 / 100
        // = 16.5, so 16.
        hp = (int)(args[0] * ShipDatasManager.Instance().currentPlayerShipData.maxHP / 100.0f);
        ReplayceOrder(ref des, hp.ToString());
    }
    public override bool Check()
    {
        if (!ShipDatasManager.Instance().currentPlayerShipData.CheckNormalHP(hp))
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        ShipDatasManager.Instance().currentPlayerShipData.SetHP_Normal(hp);
    }
}
