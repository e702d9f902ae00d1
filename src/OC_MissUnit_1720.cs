/*
 * Available only when the 1720 list has a first ship id but GetUnit cannot find that unit.
 */
using System.Collections.Generic;
using UnityEngine;

public class OC_MissUnit_1720 : OptionContent
{
    public override bool Check()
    {
        List<int> result = GetDicListValueGlobal(1720);
        if (result == null || result.Count == 0) return false;

        int _shipID = result[0];
        if (GetUnit(_shipID) != null)
            return false;

        return true;
    }
}
