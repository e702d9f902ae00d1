/*
 * Grants the power and color rolled by OC_DiceDic_2330, read from the dictionary under keys 2330
 * and 2331. The values are read once at init, shown in the description, and added to the ship by
 * Do.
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


public class OC_DiceDicGet_2330 : OptionContent
{
    private int power;
    private int powerColor;
    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);
        power = GetDicValue(2330);
        powerColor = GetDicValue(2331);
        // -1 marks a value that has not been rolled, so the option is hidden when either one is
        // missing.
        if (power == -1 || powerColor == -1)
        {
            option.isHide = true;
            return;
        }

        // "[0-0]" receives the power and "[0-1]" the color text.
        Replayce(ref des, "[0-0]", power.ToString());
        Replayce(ref des, "[0-1]", PowerData.GetPowerColorDes((PowerColor)powerColor));
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(power.ToString());
        // The power is added as a power weight and the color as a power color weight, each with
        // its own info message.
        ShipDatasManager.Instance().currentPlayerShipData.AddPowerWeight(power);
        UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), power));
        UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalAdd"), PowerData.GetPowerColorDes((PowerColor)powerColor)));
        AddNextDesTranslatedRalace(PowerData.GetPowerColorDes((PowerColor)powerColor));
        ShipDatasManager.Instance().currentPlayerShipData.AddPowerColorWeight((PowerColor)powerColor);
    }
}
