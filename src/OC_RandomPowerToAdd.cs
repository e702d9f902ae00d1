/*
 * Raises one of the player's power weights by args[0], capped at Define.powerLimit.
 */
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine;

public class OC_RandomPowerToAdd : OptionContent
{
    int target;
    PowerWeight powerWeight;

    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);

        // Collects the weights that can take the full args[0] without passing the limit,
        // preferring them to weights that would be capped.
        List<PowerWeight> canAddList = new List<PowerWeight>();
        foreach (var power in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
        {
            if (power.power + args[0] <= Define.powerLimit)
            {
                canAddList.Add(power);
            }
        }

        if (canAddList.Count > 0)
        {
            powerWeight = Utils.UtilsClass.GetRandom(canAddList, "key_" + GetType().Name);
        }
        else
        {
            // When none fit, any weight may be picked, and the cap below trims the result.
            powerWeight = Utils.UtilsClass.GetRandom(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights,
                "key_" + GetType().Name);
        }

        // For example, power 7 with args[0] = 3 gives 10 unless powerLimit is lower, in which case
        // it becomes powerLimit.
        target = powerWeight.power + args[0];
        if (target > Define.powerLimit)
        {
            target = Define.powerLimit;
        }

        // "[order-0]" receives the old value and "[order-1]" the new one.
        Replayce(ref des, "[" + order.ToString() + "-0]", powerWeight.power.ToString());
        Replayce(ref des, "[" + order.ToString() + "-1]", target.ToString());
    }

    public override void Do()
    {
        // The change happens by removing the chosen weight and adding the target value as a new
        // weight, with one UI notice for each step.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerWeight(powerWeight);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(target);
        Singleton<UIManager>.Instance().CreateCoreInfo(
            string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalRemove"), powerWeight.power));
        Singleton<UIManager>.Instance().CreateCoreInfo(
            string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), target));
    }
}
