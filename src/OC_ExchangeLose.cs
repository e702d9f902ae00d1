/*
 * Lowers the ship's maximum exchange count by args[0].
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
/// 指定数量降低维修次数
/// </summary>
public class OC_ExchangeLose : OptionContent
{
    public override bool Check()
    {
        // With a maximum of 2 and args[0] = 3, 2 - 3 = -1 fails; args[0] = 2 passes and leaves 0.
        if (ShipDatasManager.Instance().currentPlayerShipData.maxExchange - args[0] < 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        ShipDatasManager.Instance().currentPlayerShipData.SetMaxExchange_Normal(-args[0]);
    }
}
