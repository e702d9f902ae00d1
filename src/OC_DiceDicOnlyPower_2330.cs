/*
 * Grants only the power rolled by OC_DiceDic_2330, read from the dictionary under key 2330. It is
 * read once at init, shown in "[0]", and added by Do as a power weight.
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


public class OC_DiceDicOnlyPower_2330 : OptionContent
{
    private int power;
    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);
        power = GetDicValue(2330);
        // -1 means no roll is stored, and the option is hidden.
        if (power == -1)
        {
            option.isHide = true;
            return;
        }

        Replayce(ref des, "[0]",power.ToString());
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(power.ToString());
        ShipDatasManager.Instance().currentPlayerShipData.AddPowerWeight(power);
        UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), power));
    }
}
