/*
 * Copies each added unit whose data rarity is 2 by adding a clone to the items. Clones are kept in
 * a static list shared by all instances, so a unit found there is not copied again. An entry is
 * dropped when the addedItem event reports that unit.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using Utils;

public class TA_Copylegend : TalentSkill, IAddAUnit
{
    //传说复制乘数问题
    private static List<UnitData> copys = new List<UnitData>();

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        EventCenter.Instance().AddEventListener<UnitData>(EventName.addedItem, ClearList);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        EventCenter.Instance().RemoveEventListener<UnitData>(EventName.addedItem, ClearList);
    }

    public void OnAddAUnit(UnitData unitData)
    {
        if (unitData.GetData().Rare != 2) return;
        if (copys.Contains(unitData)) return;

        var copy = UtilsClass.Clone(unitData);
        copys.Add(copy);
        ItemManager.Instance().AddItem(copy);
        Blink();
    }

    private void ClearList(UnitData unitData)
    {
        if (copys.Contains(unitData)) copys.Remove(unitData);
    }
}
