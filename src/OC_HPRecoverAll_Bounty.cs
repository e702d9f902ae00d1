/*
 * Applies the ship's max HP through SetHP_Normal, then marks the bounty finished.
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


public class OC_HPRecoverAll_Bounty : OptionContent
{
    public override void Do()
    {
        ShipDatasManager.Instance().currentPlayerShipData.SetHP_Normal(ShipDatasManager.Instance().currentPlayerShipData.maxHP);
        SetBountyFinished();
    }
}
