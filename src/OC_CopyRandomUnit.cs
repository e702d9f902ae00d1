/*
 * Offers a copy of one random unit. OnOptionInit picks it and writes its name into the
 * description, Check needs a unit to exist, and Do adds a clone.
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


public class OC_CopyRandomUnit : OptionContent
{
    private UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        unitData = GetRandomUnit("key_" + GetType().Name);
        if (unitData == null)
        {
            // With no unit, the order placeholder gets the generic translated "Unit" text instead
            // of a name.
            des = des.Replace("[" + order.ToString() + "]", LeanLocalization.GetTranslationText("Unit"));
            return;
        }
        // Item info is attached only when ReplayceOrder reports that a replacement happened.
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name),RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }

    public override bool Check()
    {
        if (unitData == null)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        // A clone is added, so the picked unit is not the object handed to the item manager.
        var unit = (UnitData)unitData.Clone();
        ItemManager.Instance().AddItem(unit);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name),RareColor.GetColorByRare(unitData.GetData().Rare));
    }
}
