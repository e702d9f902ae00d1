/*
 * Empties the player ship's move maximum. It passes the negative of maxMove to SetMaxMove, so a
 * setter that adds its argument ends at zero.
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


//清空行动力上限
public class OC_ClearMoveMax : OptionContent
{
    public override void Do()
    {
        ShipDatasManager.Instance().currentPlayerShipData.SetMaxMove
            (-ShipDatasManager.Instance().currentPlayerShipData.maxMove);
    }
}
