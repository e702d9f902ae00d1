/*
 * Counts units added and, every args[0] of them, adds a clone of the unit that completed the
 * count. Each clone is put in selfCopy before it is added, so adding it does not count toward the
 * next copy. The addedItem listener then takes it back out of the list. The slot shows
 * count/args[0].
 */
using System.Collections.Generic;
using UnityEngine.Events;

public class TA_GetSameUnitByNum : TalentSkill, IAddAUnit
{
    /// <summary>
    /// Static, so all instances share one list, and any Init clears it.
    /// </summary>
    private static List<UnitData> selfCopy = new List<UnitData>();

    public override void Init(ShipData shipData, Talent talent, Tool.Database.DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);
        SignProcessText();
        selfCopy.Clear();
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.addedItem, ClearList);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.addedItem, ClearList); ;
    }

    protected override void ProcessText()
    {
        if (slotResult != null)
        {
            slotResult.processText.text = string.Format(count.GetPrivateValue() + "/" + args[0]);
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // A clone made by Check is skipped here, so copies never chain into more copies.
        if (selfCopy.Contains(unitData))
        {
            return;
        }
        count.Value += 1;
        Check(unitData);
        Blink();
    }

    private void ClearList(UnitData unitData)
    {
        if (selfCopy.Contains(unitData))
        {
            selfCopy.Remove(unitData);
        }
    }

    private void Check(UnitData unitData)
    {
        if (count.Value >= args[0])
        {
            // Subtracts rather than resets. For example, with args[0]=3, the third unit brings
            // count to 3, which drops to 0 and adds one clone.
            count.Value -= args[0];
            UnitData newUnitData = Utils.UtilsClass.Clone(unitData);
            if (newUnitData != null)
            {
                selfCopy.Add(newUnitData);
                Singleton<ItemManager>.Instance().AddItem(newUnitData);
                Blink();
            }
        }
    }
}
