/*
 * After each battle, rerolls every owned unit item at level 1 or 2 into a random unit, using a key
 * per item order. The rarity limit is one above the unit's current rarity, the type limit is its
 * type, and its own ID is excluded. On a successful roll, the old unit returns to the ship unit
 * pool and the new unit's level-1 data is taken out.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class TA_ChangeUnit : TalentSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        var unitIDs = new List<int>();

        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            UnitData randomUnit = null;
            // Rare is shifted by one before the cast; for example, Rare 0 becomes limit value 1.
            var limitRare = (RandomRareLimit)(itemUnit.unitData.GetData().Rare + 1);

            unitIDs.Clear();
            unitIDs.Add(itemUnit.unitData.id);
            int limitUnitType = itemUnit.unitData.GetData().Type;

            // Level-1 units pass 2 to the roll and level-2 units pass 1. Units at any other level,
            // and rolls that return null, leave the item unchanged.
            if (itemUnit.unitData.lv == 1)
            {
                randomUnit = RandomTypes.RandomByShipUnitByRandomTypeWithOutEventTrigger(limitRare,
                    (RandomUnitLimit)limitUnitType, 2, unitIDs, $"key_change_{itemUnit.unitData.order}");
                if (randomUnit != null)
                {
                    WantedManager.Instance().wantedProcess.AddShipUnitPool(itemUnit.unitData.id);
                    WantedManager.Instance().wantedProcess.RemoveShipUnitPool(randomUnit.GetDataLV1());
                    itemUnit.unitData = randomUnit;
                }
            }
            else if (itemUnit.unitData.lv == 2)
            {
                randomUnit = RandomTypes.RandomByShipUnitByRandomTypeWithOutEventTrigger(limitRare,
                    (RandomUnitLimit)limitUnitType, 1, unitIDs, $"key_change_{itemUnit.unitData.order}");
                if (randomUnit != null)
                {
                    WantedManager.Instance().wantedProcess.AddShipUnitPool(itemUnit.unitData.id);
                    WantedManager.Instance().wantedProcess.RemoveShipUnitPool(randomUnit.GetDataLV1());
                    itemUnit.unitData = randomUnit;
                }
            }
        }

        // Blinks once after the pass, even if nothing changed.
        Blink();
    }
}
