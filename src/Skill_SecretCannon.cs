/*
 * Adds this unit to a directional selection when its tag is among the requested flags and it is
 * not already listed. A target on the other side blocks this, but a null target does not.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 秘炮：机密（BOSS专属）：除自身同色炮弹普通影响，其他全部移至禁行历
/// </summary>
public class Skill_SecretCannon : ShipUnitSkill, ISelectDirUnits
{
    public void OnSelectDirUnits(List<ShipUnitController> units, ShipUnitTag tag, ShipUnitController target, params Vector2Int[] dirs)
    {
        if (target != null && shipController != null && IsSameFlag(target) == false)
        {
            return;
        }

        if (units.Contains(shipUnitController) == false && tag.HasFlag(shipUnitController.shipUnitTag))
        {
            units.Add(shipUnitController);
        }
    }
}
