using System;
public class TS_DoubleStart : TreasureSkill, IAdd, IRangeEffectUnit
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Raised by the first copy with this ID alone (the added one is listed already), as
        // OnRemove lowers it with the last.
        if (this.itemTreasure == itemTreasure && Singleton<ItemManager>.Instance().treasures.FindAll(item => item.dataTreasure.ID == dataTreasure.ID).Count == 1)
        {
            Define.defineValue.doubleStartTimes++;
        }
    }

    /// <summary>
    /// Lowered only once the last copy with this ID is gone.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        //其余相同拥有的先生
        foreach (var item in Singleton<ItemManager>.Instance().treasures)
        {
            if (item.dataTreasure.ID == dataTreasure.ID)
            {
                return;
            }
        }
        Define.defineValue.doubleStartTimes--;
    }

    /// <summary>
    /// Highlights units whose skill reacts to any battle start phase, since those are what the
    /// doubling affects.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            if (item.skill is IBattleStartPreBefore ||
                item.skill is IBattleStartPre ||
                item.skill is IBattleStart ||
                item.skill is IBattleStartEnd ||
                item.skill is IBattleStartEndAfter ||
                item.skill is IBattleStartEndAfterOver)
            {
                action(item);
            }
        }
    }
}
