/*
 * Keeps the deck as three PowerWeight lists that callers read and change directly. InitAddWeight
 * appends silently when the deck is built, while AddWeight, RemoveWeight and ResetWeight each also
 * post a translated battle core message through UIManager. ClearWeight empties all three lists
 * together.
 */
using System.Collections.Generic;
using Lean.Localization;

/// <summary>
/// The battle deck of power values, the value counterpart of PowerColorCore: powerWeights is the
/// deck, powerWeightsCD the discard list, and powerWeightsRemovePreview holds what a preview took
/// out so PowerManager can put it back when the preview ends.
/// </summary>
public class PowerCore
{
    public List<PowerWeight> powerWeights = new List<PowerWeight>();
    public List<PowerWeight> powerWeightsCD = new List<PowerWeight>();
    public List<PowerWeight> powerWeightsRemovePreview = new List<PowerWeight>();

    public PowerCore(List<PowerWeight> powerWeights)
    {
        // The list is kept by reference, not copied, so the caller's list and the deck are one
        // object.
        this.powerWeights = powerWeights;
    }

    public void InitAddWeight(int power)
    {
        powerWeights.Add(new PowerWeight(power));
    }

    public void AddWeight(int power)
    {
        int index = Utils.UtilsClass.RandomRange(0, powerWeights.Count + 1, $"key_{this.GetType().Name}");
        powerWeights.Insert(index, new PowerWeight(power));
        Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/BattleAdd"), power));
    }

    public void RemoveWeight(PowerWeight powerWeight)
    {
        // A weight is removed from at most one list, the deck before the discard list, and the
        // message is posted even when neither held it.
        if (powerWeights.Contains(powerWeight))
        {
            powerWeights.Remove(powerWeight);
        }
        else if (powerWeightsCD.Contains(powerWeight))
        {
            powerWeightsCD.Remove(powerWeight);
        }
        Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/BattleRemove"), powerWeight.power));
    }

    public void ResetWeight(PowerWeight powerWeight, int power)
    {
        // The weight is changed in place, so whichever list holds it sees the new value.
        powerWeight.power = power;
        Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/BattleReset"), powerWeight.power));
    }

    public void ClearWeight()
    {
        powerWeights.Clear();
        powerWeightsCD.Clear();
        powerWeightsRemovePreview.Clear();
    }

    public void RanmdomOrder(ref List<PowerWeight> target)
    {
        Utils.UtilsClass.ShuffleListPowerSystem(target, "Shuffle_Deck");
    }
}
