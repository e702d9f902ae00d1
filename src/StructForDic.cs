/*
 * Pairs a treasure record or a unit record with a flag for whether it is unlocked, each a small
 * value type filled through a two-argument constructor.
 */
using Tool.Database;
using UnityEngine;


public struct UnlockDataTreasure
{
    public DataTreasure dataTreasure;
    public bool unlock;

    public UnlockDataTreasure(DataTreasure dataTreasure, bool unlock)
    {
        this.dataTreasure = dataTreasure;
        this.unlock = unlock;
    }
}
public struct UnlockUnitData
{
    public UnitData unitData;
    public bool unlock;

    public UnlockUnitData(UnitData unitData, bool unlock)
    {
        this.unitData = unitData;
        this.unlock = unlock;
    }
}
