/*
 * Lowers the ship's HP by args[0]; the negated amount is checked and applied.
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


/// <summary>
/// 指定数量降低HP
/// </summary>
public class OC_HPLose : OptionContent
{
    public override bool Check()
    {
        if (!ShipDatasManager.Instance().currentPlayerShipData.CheckNormalHP(-args[0]))
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        ShipDatasManager.Instance().currentPlayerShipData.SetHP_Normal(-args[0]);
    }
}
