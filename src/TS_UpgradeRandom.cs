/*
 * When this treasure is added, upgrades each unit returned by GetRandomUpgradeableUnits for
 * args[0], using a random key built from the class name.
 */
using UnityEngine;

public class TS_UpgradeRandom : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure != itemTreasure)
            return;
        
        foreach (var data in OptionContent.GetRandomUpgradeableUnits(args[0], null, "key_" + this.GetType().Name))
        {
            UnitData.UpgradePlayerUnit(data, true);
        }
    }
}
