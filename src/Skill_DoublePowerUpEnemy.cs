/*
 * Grants args[0] extra power when the load-full check passes. The check needs slot 0 to be loaded
 * and every loaded slot to hold the same power value. The preview pair applies the same rule, and
 * it also counts power that is only previewed.
 */
using UnityEngine;

public class Skill_DoublePowerUpEnemy : ShipUnitSkill, ILoadFull
{
    public void OnLoadFull()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        SkillTextFlow();
    }

    /// <summary>
    /// Empty slots after slot 0 are skipped. For example, slots of 3, empty, 3 pass, while slots of
    /// 3 and 4 fail.
    /// </summary>
    public override bool LoadFullCheck()
    {
        bool result = true;
        if (shipUnitController.unitSlots[0].powerData == null)
        {
            return false;
        }

        int power = shipUnitController.unitSlots[0].powerData.power;
        foreach (var slot in shipUnitController.unitSlots)
        {
            if (slot.powerData != null)
            {
                if (slot.powerData.power != power)
                {
                    result = false;
                }
            }
        }

        return result;
    }

    public void OnLoadFullPreview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

    public override bool LoadFullCheckPreview()
    {
        bool result = true;
        if (shipUnitController.unitSlots[0].powerData
            == null && shipUnitController.unitSlots[0].powerDataPreview == null)
        {
            return false;
        }

        // The reference value is slot 0's real power if it has one, and otherwise its preview
        // power.
        int power = shipUnitController.unitSlots[0].powerData != null
            ? shipUnitController.unitSlots[0].powerData.power
            : shipUnitController.unitSlots[0].powerDataPreview.power;
        foreach (var slot in shipUnitController.unitSlots)
        {
            // A slot fails if either its real or its preview power differs from the reference.
            // Null entries are ignored.
            if (slot.powerData != null && slot.powerData.power != power)
            {
                result = false;
            }
            else if (slot.powerDataPreview != null && slot.powerDataPreview.power != power)
            {
                result = false;
            }
        }

        return result;
    }
}
