/*
 * Sets the ship's maximum exchange count to args[0] by passing the difference from the current
 * value.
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
/// 将修理次数设为特定值
/// </summary>
public class OC_ExchangeSet : OptionContent
{
    public override void Do()
    {
        int old = ShipDatasManager.Instance().currentPlayerShipData.maxExchange;
        // With old = 3, a target of 5 gives +2 and a target of 1 gives -2.
        int sub = args[0] - old;
        ShipDatasManager.Instance().currentPlayerShipData.SetMaxExchange_Normal(sub);
    }
}
