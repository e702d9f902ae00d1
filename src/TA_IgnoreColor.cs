/*
 * Lets a limited number of energy loads per player turn ignore the color check. Each turn the
 * charge num resets to limitNum, which is 2 when talent 50039's global value is 1 and otherwise 1.
 * A real load spends a charge only when no other empty slot on the unit has a rare value at or
 * below the energy's highest color. The preview path mirrors this with numPreview. The visual
 * check marks a slot as loadable while any charge remains.
 */
using UnityEngine;
using UnityEngine.Events;

public class TA_IgnoreColor : TalentSkill, IPlayerTurnInit
{
    /// <summary>
    /// Charges per turn. InitBattleSkill recomputes it from talent 50039's global value.
    /// </summary>
    private int limitNum = 1;

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(EventName.loadColorCheck, LoadColorCheck);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(EventName.loadColorCheckPreview, LoadColorCheckPreview);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(EventName.loadColorCheckSlotVisual, LoadColorCheckPowerVisual);
        // ProcessText is added to both counters' callbacks so the slot text follows them.
        num.callback += ProcessText;
        numPreview.callback += ProcessText;
        limitNum = 1;
        if (GetTalentGlobalValue(50039) == 1)
        {
            limitNum = 2;
        }
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(EventName.loadColorCheck, LoadColorCheck);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(EventName.loadColorCheckPreview, LoadColorCheckPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(EventName.loadColorCheckSlotVisual, LoadColorCheckPowerVisual);
    }

    protected override void ProcessText()
    {
        if (slotResult != null)
        {
            // With no charges left, the slot shows no text instead of 0.
            if (num.Value != 0)
            {
                slotResult.processText.text = num.Value.ToString();
            }
            else
            {
                slotResult.processText.text = null;
            }
        }
    }

    public void OnPlayerTurnInit()
    {
        num.Value = limitNum;
        Blink();
    }

    private void LoadColorCheck(EnergyData energyData, ShipUnitController shipUnitController, DynamicValue<bool> loadColorCheck, ShipUnitSlot targetSlot)
    {
        if (num.Value == 0)
        {
            return;
        }
        if (energyData.powerController == null)
        {
            return;
        }
        if (targetSlot.isDisturbed)
        {
            return;
        }
        // Acts only when the normal check has already failed, so a load that passes on its own
        // spends no charge.
        if (!loadColorCheck.Value)
        {
            foreach (var item in shipUnitController.unitSlots)
            {
                if (item.powerData == null)
                {
                    // For example, energy whose highest color casts to 2, with another empty slot
                    // of rare 1, returns here. The check stays false and the charge is not spent,
                    // because that other slot could take the energy normally.
                    if ((int)energyData.powerColors.GetHighestColor() >= item.rare)
                    {
                        if (item != targetSlot)
                        {
                            return;
                        }
                    }
                }
            }
            loadColorCheck.Value = true;
            num.Value -= 1;
            Blink();
        }
    }

    private void LoadColorCheckPreview(EnergyData energyData, ShipUnitController shipUnitController, DynamicValue<bool> loadColorCheckPreview, ShipUnitSlot targetSlot)
    {
        if (numPreview.Value == 0)
        {
            return;
        }
        if (energyData.powerController == null)
        {
            return;
        }
        if (targetSlot.isDisturbedPreview)
        {
            return;
        }
        if (!loadColorCheckPreview.Value)
        {
            foreach (var item in shipUnitController.unitSlots)
            {
                // In preview, a slot counts as empty only if it has neither real nor preview
                // power.
                if (item.powerData == null && item.powerDataPreview == null)
                {
                    if ((int)energyData.powerColors.GetHighestColor() >= item.rare)
                    {
                        if (item != targetSlot)
                        {
                            return;
                        }
                    }
                }
            }
            loadColorCheckPreview.Value = true;
            numPreview.Value -= 1;
            Blink();
        }
    }

    private void LoadColorCheckPowerVisual(EnergyData energyData, ShipUnitController shipUnitController, DynamicValue<bool> loadColorCheck, ShipUnitSlot targetSlot)
    {
        if (num.Value == 0)
        {
            return;
        }
        // Units of another side are skipped unless they accept enemy loading.
        if (!IsSameFlag(shipUnitController) && !shipUnitController.enemyLoadable)
        {
            return;
        }
        // Unlike LoadColorCheck, this neither looks at other slots nor spends a charge.
        loadColorCheck.Value = true;
    }
}
