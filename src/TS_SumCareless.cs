/*
 * Sets the global sumCareless flag when gained, and clears it on removal only once no held
 * treasure has this data ID. The range preview marks own units whose skill implements ISum.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_SumCareless : TreasureSkill, 
    IAdd, IRangeEffectUnit
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            Define.defineValue.sumCareless = true;
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // Any remaining copy keeps the flag on.
        foreach (var v in Singleton<ItemManager>.Instance().treasures)
        {
            if (v.dataTreasure.ID == dataTreasure.ID)
            {
                return;
            }
        }
        Define.defineValue.sumCareless = false;
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var v in GetShipUnits())
        {
            if (v.skill is ISum)
            {
                action(v);
            }
        }
    }
}
