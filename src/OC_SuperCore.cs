/*
 * Lets an event option trade the player ship's weakest power and color entries for a second copy
 * of its strongest ones. Check refuses the option when either weight list holds exactly one entry.
 * Do then treats power weights and color weights with the same four steps: sort ascending, report
 * and remove index 0, report the new last entry, and add that value back. Each step is announced
 * through a localized core info message before the ship data changes.
 */
using System.Collections.Generic;
using UnityEngine;
using Tool.Database;
using Lean.Localization;
using Utils;

public class OC_SuperCore : OptionContent
{
    public override bool Check()
    {
        // With a single entry, removing index 0 would leave nothing for the last-entry lookup that
        // follows.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights.Count == 1)
            return false;
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights.Count == 1)
            return false;
        return true;
    }
    public override void Do()
    {
        // Sorting makes index 0 the lowest power and the last index the highest; e.g. powers 2, 5,
        // 3 sort to 2, 3, 5, so 2 is removed and 5 is passed to AddPowerWeight.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights.Sort((PowerWeight p1, PowerWeight p2) =>
        {
            return p1.power.CompareTo(p2.power);
        });
        string power = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights[0].power.ToString();
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalRemove"), power));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerWeightAt(0);
        List<PowerWeight> list1 = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights;
        string power2 = list1[list1.Count - 1].power.ToString();
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), power2));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(list1[list1.Count - 1].power);

        // Colors follow the same pattern, ordered by CompareTo on powerColors, with
        // GetPowerColorDes turning each value into its display text.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights.Sort((PowerColorWeight p1, PowerColorWeight p2) =>
        {
            return p1.powerColors.CompareTo(p2.powerColors);
        });
        string powerColors = PowerData.GetPowerColorDes(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights[0].powerColors);
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalRemove"), powerColors));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerColorWeightAt(0);
        List<PowerColorWeight> list2 = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights;
        string powerColors2 = PowerData.GetPowerColorDes(list2[list2.Count - 1].powerColors);
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalAdd"), powerColors2));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerColorWeight(list2[list2.Count - 1].powerColors);
    }
}
