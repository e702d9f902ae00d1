/*
 * Merges two distinct power color entries of the player ship into one combined entry. Check lists,
 * for each entry, the entries it can pair with and keeps the result in combines, so it must run
 * before Do. Do picks a random key, then a random partner. It reports the change, then removes
 * both entries and adds their combination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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

public class OC_CombineColorRandom : OptionContent
{
    /// <summary>
    /// Maps each color entry to the entries for which HasSameColors is false, meaning the entries
    /// it may merge with.
    /// </summary>
    private Dictionary<PowerColors, List<PowerColors>> combines = new Dictionary<PowerColors, List<PowerColors>>();
    /// <summary>
    /// Keys with no partner are gathered here and removed after the loop, because removing from a
    /// Dictionary while enumerating it throws.
    /// </summary>
    private List<PowerColors> removes = new List<PowerColors>();

    public override bool Check()
    {
        // With fewer than two entries no pair can exist.
        if (ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights.Count < 2)
        {
            return false;
        }

        foreach (var colorWeight in ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights)
        {
            combines.Add(colorWeight.powerColors, new List<PowerColors>());
        }

        foreach (var pair in combines)
        {
            foreach (var colorWeight in ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights)
            {
                if (!pair.Key.HasSameColors(colorWeight.powerColors))
                {
                    pair.Value.Add(colorWeight.powerColors);
                }
            }

            // This key shares colors with every entry, its own included, so it cannot be merged.
            if (pair.Value.Count == 0)
            {
                removes.Add(pair.Key);
            }
        }

        foreach (var color in removes)
        {
            combines.Remove(color);
        }

        if (combines.Count == 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        // Both picks use the same random key name; a null pick cancels Do before anything changes.
        var color1 = combines.Keys.ToList().GetRandom("key_" + GetType().Name);
        if (color1 == null)
        {
            return;
        }

        var color2 = combines[color1].GetRandom("key_" + GetType().Name);
        if (color2 == null)
        {
            return;
        }
        
        // The combined entry starts as a copy built from color1 and then gains color2's colors.
        var combineColor = new PowerColors(color1);
        combineColor.AddColor(color2);
        
        UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalRemove"), PowerData.GetPowerColorDes(color1)));
        UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalRemove"), PowerData.GetPowerColorDes(color2)));
        UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalAdd"), PowerData.GetPowerColorDes(combineColor)));
        // The descriptions of the two removed colors go to the next description text.
        AddNextDesTranslatedRalace(PowerData.GetPowerColorDes(color1));
        AddNextDesTranslatedRalace(PowerData.GetPowerColorDes(color2));
        
        // The descriptions are built before removal because they are taken from color1 and color2.
        ShipDatasManager.Instance().currentPlayerShipData.RemovePowerColorWeight(color1);
        ShipDatasManager.Instance().currentPlayerShipData.RemovePowerColorWeight(color2);
        ShipDatasManager.Instance().currentPlayerShipData.AddPowerColorWeight(combineColor);
    }
}
