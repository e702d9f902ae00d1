/*
 * Armed when its own treasure is added, it calls LvUp on the next added unit that is at level 1
 * and disables the treasure; units above level 1 leave it armed.
 */
using UnityEngine;
using Tool.Database;
public class TS_NextUnitUpgrade : TreasureSkill, IAddAUnit,IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            count.Value = 1;
        }
    }
    public void OnAddAUnit(UnitData unitData)
    {
        if(unitData.lv == 1 && count.Value == 1)
        {
            count.Value--;

            unitData.LvUp();
            Blink();

            //袋子移除
            itemTreasure.DisableTreasure();
        }
    }

}
