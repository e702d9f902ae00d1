/*
 * Changes the ship's HP by args[0] after CheckNormalHP accepts that change.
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



public class OC_HP : OptionContent
{
    public override bool Check()
    {
        if (!ShipDatasManager.Instance().currentPlayerShipData.CheckNormalHP(args[0]))
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        ShipDatasManager.Instance().currentPlayerShipData.SetHP_Normal(args[0]);
    }
}
