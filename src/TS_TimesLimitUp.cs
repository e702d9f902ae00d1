/*
 * Raises the per-turn times limit by one when added and lowers it by one when removed, so the two
 * calls balance.
 */
using UnityEngine;

public class TS_TimesLimitUp : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Define.defineValue.timesPerTurnLimit++;
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        Define.defineValue.timesPerTurnLimit--;
    }
}
