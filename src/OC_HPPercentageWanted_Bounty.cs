/*
 * Heals by a percentage of max HP, or by all of max HP when recoverAll is set, then marks the
 * bounty finished. The amount is fixed at init.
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


public class OC_HPPercentageWanted_Bounty : OptionContent
{
    int hp;
    public override void OnOptionInit(ref string des)
    {
        int finnalVal = args[0];
        des.Replace(args[0].ToString(), finnalVal.ToString());

        if (!Define.defineValue.recoverAll)
        {
            // Truncated like 30 percent of 55, which gives 16.
            hp = (int)(finnalVal * ShipDatasManager.Instance().currentPlayerShipData.maxHP / 100.0f);
        }
        else
        {
            hp = ShipDatasManager.Instance().currentPlayerShipData.maxHP;
        }

        // Index 0 gets the percentage and index 1 the HP amount.
        ReplayceIndex(0, ref des, finnalVal.ToString());
        ReplayceIndex(1, ref des, hp.ToString());

        // With recoverAll the whole description is swapped for a fixed literal text.
        if (Define.defineValue.recoverAll)
        {
            des = "恢复全部血量";
        }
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
        // The bounty is marked finished only after the HP change.
        SetBountyFinished();
    }
}
