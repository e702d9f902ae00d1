/*
 * When its own treasure is added, it announces and adds a power-color weight for the color in
 * args[0] to the current player ship. It then removes the first weight whose colors include white
 * and announces that as well. Both notices format localized text with the color description.
 */
using UnityEngine;
using Tool.Database;

public class TS_LuckyColor : TreasureSkill, IAdd
{
    /// <summary>
    /// 幸运颜色，根据Args[0]增加一个颜色，移除一个白色
    /// </summary>
    /// <param name="itemTreasure"></param>
    public void OnAdd(ItemTreasure itemTreasure)
    {
        // OnAdd may be called with any treasure; the reference check limits the effect to this
        // skill's own treasure.
        if (this.itemTreasure == itemTreasure)
        {
            UIManager.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Color/NormalAdd"), PowerData.GetPowerColorDes((PowerColor)args[0])));
            ShipDatasManager.Instance().currentPlayerShipData.AddPowerColorWeight((PowerColor)args[0]);

            foreach (var weight in ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights)
            {
                if (weight.powerColors.HasColor(PowerColor.White))
                {
                    UIManager.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Color/NormalRemove"), PowerData.GetPowerColorDes(weight.powerColors)));
                    ShipDatasManager.Instance().currentPlayerShipData.RemovePowerColorWeight(weight);
                    // Returning here removes only one white-containing weight per add and leaves
                    // the loop right after the collection is changed.
                    return;
                }
            }
        }
    }
}
