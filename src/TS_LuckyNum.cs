/*
 * When its own treasure is added, it adds a power-point weight for the value in args[0] to the
 * current player ship and shows a localized notice with that value.
 */
using UnityEngine;
using Tool.Database;
/// <summary>
/// 幸运数字，根据args[0]增加一个点数权重
/// </summary>
public class TS_LuckyNum : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            ShipDatasManager.Instance().currentPlayerShipData.AddPowerWeight(args[0]);
            UIManager.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), args[0]));
        }
    }
}
