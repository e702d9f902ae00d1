/*
 * At battle start, creates one power from the last entry of the player ship's power weights and
 * the last entry of its power color weights. Both lists must be non-empty.
 */
using UnityEngine;

public class TS_WashHand : TreasureSkill, IBattleStart
{
    public void OnBattleStart()
    {
        var power = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights[Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights.Count - 1].power;
        var powerColors = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights[Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights.Count - 1].powerColors;
        CreatePower(power, powerColors);
        Blink();
    }
}
