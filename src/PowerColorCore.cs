/*
 * Keeps a pool of color weights in three lists: active weights, weights in the CD list, and
 * weights set aside by a removal preview. Adds insert at a random position and post a localized
 * battle message. Removals search the active list first and the CD list second, matching either by
 * reference or by EqualColors. ClearWeight empties all three lists. RanmdomOrder shuffles a list
 * in place under a fixed key.
 */
using System.Collections.Generic;
using Lean.Localization;

public class PowerColorCore
{
    public List<PowerColorWeight> powerColorWeights = new List<PowerColorWeight>();
    public List<PowerColorWeight> powerColorWeightsCD = new List<PowerColorWeight>();
    public List<PowerColorWeight> powerColorWeightsRemovePreview = new List<PowerColorWeight>();

    public PowerColorCore(List<PowerColorWeight> powerColorWeights)
    {
        // The caller's list is kept as it is, not copied, so edits here also change that list.
        this.powerColorWeights = powerColorWeights;
    }

    /// <summary>
    /// Appends without a message or any randomness.
    /// </summary>
    public void InitAddWeight(PowerColors powerColors)
    {
        powerColorWeights.Add(new PowerColorWeight(powerColors));
    }

    public void AddWeight(PowerColors powerColors)
    {
        // List.Insert accepts any index from 0 to Count, and Count appends at the end. The key
        // string is passed to the random helper together with the range.
        int index = Utils.UtilsClass.RandomRange(0, powerColorWeights.Count + 1, $"key_{this.GetType().Name}");
        powerColorWeights.Insert(index, new PowerColorWeight(powerColors));
        Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/BattleAdd"), PowerData.GetPowerColorDes(powerColors)));
    }

    /// <summary>
    /// Matches by reference, and the weight is taken from only one list. The message is posted
    /// whether or not it was found.
    /// </summary>
    public void RemoveWeight(PowerColorWeight powerColorWeight)
    {
        if (powerColorWeights.Contains(powerColorWeight))
        {
            powerColorWeights.Remove(powerColorWeight);
        }
        else if (powerColorWeightsCD.Contains(powerColorWeight))
        {
            powerColorWeightsCD.Remove(powerColorWeight);
        }
        Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/BattleRemove"), PowerData.GetPowerColorDes(powerColorWeight.powerColors)));
    }

    public void ResetWeight(PowerColorWeight powerColorWeight, PowerColors powerColors)
    {
        // Replaces the colors on the existing entry, so its position in whichever list holds it is
        // kept.
        powerColorWeight.powerColors = powerColors;
        Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/BattleReset"), PowerData.GetPowerColorDes(powerColorWeight.powerColors)));
    }

    public void RemoveWeight(PowerColors powerColors)
    {
        PowerColorWeight powerColorWeightRemove = null;
        // The loop doesn't stop at a match, so the last equal entry in the list is the one chosen.
        foreach (PowerColorWeight powerColorWeight in powerColorWeights)
        {
            if (powerColorWeight.powerColors.EqualColors(powerColors))
            {
                powerColorWeightRemove = powerColorWeight;
            }
        }
        // The CD list is searched only when the active list has no match.
        if (powerColorWeightRemove == null)
        {
            foreach (PowerColorWeight powerColorWeight in powerColorWeightsCD)
            {
                if (powerColorWeight.powerColors.EqualColors(powerColors))
                {
                    powerColorWeightRemove = powerColorWeight;
                }
            }
        }
        if (powerColorWeightRemove != null)
        {
            // The match is removed from whichever list holds it.
            powerColorWeights.Remove(powerColorWeightRemove);
            // List.Remove returns false for a list that doesn't hold the item, so calling it on
            // both lists is harmless.
            powerColorWeightsCD.Remove(powerColorWeightRemove);
            // The message is posted only when a match was found, and it describes the requested
            // colors.
            Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/BattleRemove"), PowerData.GetPowerColorDes(powerColors)));
        }
    }

    public void RemoveWeightPreview(PowerColors powerColors)
    {
        PowerColorWeight powerColorWeightRemove = null;
        foreach (PowerColorWeight powerColorWeight in powerColorWeights)
        {
            if (powerColorWeight.powerColors.EqualColors(powerColors))
            {
                powerColorWeightRemove = powerColorWeight;
            }
        }
        if (powerColorWeightRemove == null)
        {
            foreach (PowerColorWeight powerColorWeight in powerColorWeightsCD)
            {
                if (powerColorWeight.powerColors.EqualColors(powerColors))
                {
                    powerColorWeightRemove = powerColorWeight;
                }
            }
        }
        if (powerColorWeightRemove != null)
        {
            // The match is recorded in the preview list and taken out of the active list only. A
            // match found in the CD list stays there.
            powerColorWeightsRemovePreview.Add(powerColorWeightRemove);
            powerColorWeights.Remove(powerColorWeightRemove);
        }
    }

    public void ClearWeight()
    {
        powerColorWeights.Clear();
        powerColorWeightsCD.Clear();
        powerColorWeightsRemovePreview.Clear();
    }

    /// <summary>
    /// Shuffles the given list in place.
    /// </summary>
    public void RanmdomOrder(ref List<PowerColorWeight> target)
    {
        Utils.UtilsClass.ShuffleListPowerSystem(target, "Shuffle_Deck");
    }
}
