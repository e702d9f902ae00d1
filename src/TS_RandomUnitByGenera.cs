/*
 * On gaining this treasure, draws one random unit from genera args[0] with no rarity or unit limit
 * and adds it to the inventory when the draw returns a unit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_RandomUnitByGenera : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            UnitData unitData = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[0], RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, "key_" + this.GetType().Name);
            if (unitData != null)
            {
                Singleton<ItemManager>.Instance().AddItem(unitData);
            }

        }
    }
}
