/*
 * Each time a unit is added, raises the player ship's max HP by args[0].
 */
using UnityEngine;

public class TS_UnitAddMaxHP : TreasureSkill, IAddAUnit
{
    public void OnAddAUnit(UnitData unitData)
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(args[0]);
        Blink();
    }
}
