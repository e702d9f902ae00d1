/*
 * Picks a random unit that matches filters stored under keys 1710 to 1712, may upgrade it, and
 * grants it in Do. Ids already stored in the 1710 list are passed as the ignore list, and the new
 * pick's id is recorded under the same key.
 */
using System;
using System.Collections.Generic;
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


public class OC_GetUnitByValue_1710 : OptionContent
{
    private UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        int need = GetDicValue(1710);
        int slotNeed = GetDicValue(1711);
        int up = GetDicValue(1712);
        
        // A missing list becomes an empty ignore list.
        var ignoreTypes = GetDicListValue(1710);
        if (ignoreTypes == null)
        {
            ignoreTypes = new List<int>();
        }
        
        unitData = RandomTypes.RandomByShipUnitByRandomTypeFunc(RandomRareLimit.Null, RandomUnitLimit.Null, 2, ignoreTypes, (dataShipUnit) =>
        {
            int slotNum = dataShipUnit.PowerSlot.Length;
            // need = -1 accepts any type.
            if (need == dataShipUnit.Type || need == -1)
            {
                // slotNeed 2 means two or more power slots, 1 exactly one, 0 none, and -1 any
                // count.
                if (slotNeed == 2 && slotNum >= 2 
                    || (slotNeed == 1 && slotNum == 1)
                    || (slotNeed == 0 && slotNum == 0)
                    || slotNeed == -1)
                {
                    // up = 2 accepts only units whose Rare is above 0; every other up value skips
                    // the rare test.
                    if ((up == 2 && dataShipUnit.Rare > 0 ) ||  up != 2)
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }, "key_" + GetType().Name);
        
        if (unitData == null)
        {
            option.isHide = true;
            Debug.LogError("has no such unit");
            return;
        }
        
        // up = 1 raises the unit one level, and up = 3 adds an AddWhite slot refit.
        if (up == 1)
        {
            unitData.LvUp();
        }

        if (up == 3)
        {
            unitData.slotRefitTypes.Add(SlotRefitType.AddWhite);
        }

        // The id is stored under list key 1710, the same key read above as the ignore list.
        SetDicListValue(1710, unitData.id);
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }

    public override void Do()
    {
        if (unitData != null)
        {
            ItemManager.Instance().AddItem(unitData);
        }
    }
}
