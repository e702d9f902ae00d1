/*
 * Armed when its own treasure is added, it clones the next added unit's data with UtilsClass.Clone
 * and adds the clone to the item manager. It then disables the treasure.
 */
using UnityEngine;
using Tool.Database;
using Utils;
public class TS_NextUnitCopy : TreasureSkill, IAddAUnit ,IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(itemTreasure == this.itemTreasure)
        {
            count.Value = 1;
        }
    }
    public void OnAddAUnit(UnitData unitData)
    {
        if(count.Value == 1)
        {
            // Count is lowered before AddItem, so if adding the clone raises this handler again,
            // no second copy is made.
            count.Value--;
            ItemManager.Instance().AddItem(UtilsClass.Clone(unitData));

            Blink();

            //袋子移除
            itemTreasure.DisableTreasure();
        }
    }
}
