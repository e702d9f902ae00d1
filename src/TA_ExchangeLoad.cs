/*
 * On an exchange between two cells, loads one energy into each unit on them. The energy is blue by
 * default, or purple when this talent's global value is exactly 1. The preview handler does the
 * same through LoadEnergyPreview, so the preview shows the result the real exchange will give.
 */
using UnityEngine;

public class TA_ExchangeLoad : TalentSkill, IExchange
{
    public void OnExchange(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        PowerColor color = PowerColor.Blue;
        if (GetTalentGlobalValue(dataTalent.ID) == 1)
        {
            color = PowerColor.Purple;
        }
        // Either cell may be empty. Only occupied cells get energy, so moving a unit into an empty
        // cell feeds just that one unit.
        if (shipCell_1.shipUnitController != null)
        {
            shipCell_1.shipUnitController.LoadEnergy(new EnergyData(1, color));
        }
        if (shipCell_2.shipUnitController != null)
        {
            shipCell_2.shipUnitController.LoadEnergy(new EnergyData(1, color));
        }
    }

    public void OnExchangePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        PowerColor color = PowerColor.Blue;
        if (GetTalentGlobalValue(dataTalent.ID) == 1)
        {
            color = PowerColor.Purple;
        }
        if (shipCell_1.shipUnitController != null)
        {
            shipCell_1.shipUnitController.LoadEnergyPreview(new EnergyData(1, color));
        }
        if (shipCell_2.shipUnitController != null)
        {
            shipCell_2.shipUnitController.LoadEnergyPreview(new EnergyData(1, color));
        }
    }
}
