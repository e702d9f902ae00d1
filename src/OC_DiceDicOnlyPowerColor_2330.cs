/*
 * Grants only the color rolled by OC_DiceDic_2330, read from the dictionary under key 2331. It is
 * read once at init and shown in the "[0]" placeholder.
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


public class OC_DiceDicOnlyPowerColor_2330 : OptionContent
{
    private int powerColor;
    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);
        powerColor = GetDicValue(2331);
        // -1 means no roll is stored, and the option is hidden.
        if (powerColor == -1)
        {
            option.isHide = true;
            return;
        }

        Replayce(ref des, "[0]",PowerData.GetPowerColorDes((PowerColor)powerColor));
    }

    public override void Do()
    {
        UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalAdd"), PowerData.GetPowerColorDes((PowerColor)powerColor)));
        AddNextDesTranslatedRalace(PowerData.GetPowerColorDes((PowerColor)powerColor));
        // The stored integer is cast to PowerColor and added to the ship's power color weights.
        ShipDatasManager.Instance().currentPlayerShipData.AddPowerColorWeight((PowerColor)powerColor);
    }
}
