/*
 * When this treasure is added, raises both the per-turn power count and the initial power count by
 * one.
 */
using UnityEngine;

public class TS_TimerExtraEnergy : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            Define.defineValue.powerNumEveryTurn++;
            Define.defineValue.powerInitNum++;
        }
    }
}
