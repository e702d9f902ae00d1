/*
 * Takes away a specific unit whose ship id is the first entry of the global list under key 1720.
 * The option is hidden when that list is empty or the unit is no longer found.
 */
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine;

public class OC_LoseUnit_1720 : OptionContent
{
    UnitData unitData;

    /// <summary>
    /// True only when OnOptionInit found the unit.
    /// </summary>
    public override bool Check()
    {
        if (unitData != null)
        {
            return true;
        }

        return false;
    }

    public override void OnOptionInit(ref string des)
    {
        List<int> result = GetDicListValueGlobal(1720);
        if (result == null || result.Count == 0)
        {
            option.isHide = true;
            return;
        }

        // Only the first stored id is used; any later entries are ignored here.
        int _shipID = result[0];
        unitData = GetUnit(_shipID);
        if (unitData == null)
        {
            option.isHide = true;
            return;
        }

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name),
                RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }

    public override void Do()
    {
        // The unit is removed first, then the stored entry under 1720 is updated.
        UnitData.RemovePlayerUnit(unitData);
        RemoveDicListValueGlobal(1720, 0);
    }
}
