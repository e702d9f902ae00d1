/*
 * Before battle start it passes args[0] to SetHP_Battle on the current player ship data.
 */
using UnityEngine;
using Tool.Database;
/// <summary>
/// 开局一次性增加护甲值
/// </summary>
public class TS_PrepareArmor : TreasureSkill,IBattleStartPre
{

    public void OnBattleStartPre()
    {
        ShipDatasManager.Instance().currentPlayerShipData.SetHP_Battle(args[0]);
    }


}
