/*
 * Lets a unit trade its whole slot list with one other unit on its ship, chosen by the player.
 * OnTwoStepClick builds the candidates, which are units with slots other than this one. It then
 * opens a direction panel that receives Do for the real swap and OnClickPreview for the preview.
 * Both move slots and their power between the two controllers' powerDataContainers and rewrite
 * each slot's owner. The preview records the old owners in previewTargetChanges so
 * OnPreviewEndOver can put them back, and datas_1 and datas_2 hold the two slot lists while they
 * are rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Skill_ExchangeSlotTarget : ShipUnitSkill, ITwoStepTimes, ITwoStepClick, IClick, ITimes, IRangeEffectUnit, IPreviewEndOver
{
    /// <summary>
    /// Snapshot of this unit's slots; datas_2 holds the target's. Both are refilled on every swap.
    /// </summary>
    private List<ShipUnitSlot> datas_1 = new List<ShipUnitSlot>();
    private List<ShipUnitSlot> datas_2 = new List<ShipUnitSlot>();
    /// <summary>
    /// Maps each slot moved during a preview to the controller it belonged to before. It is cleared
    /// at the start of each preview so a slot is added only once per call, since Dictionary.Add
    /// throws on a repeated key.
    /// </summary>
    private Dictionary<ShipUnitSlot, ShipUnitController> previewTargetChanges = new Dictionary<ShipUnitSlot, ShipUnitController>();

    public bool OnTwoStepClick()
    {
        // Only a player-owned unit opens the panel; for any other controller the method reports
        // success without choosing a target.
        if (shipUnitController is PlayerShipUnitController)
        {
            var result = new List<ShipUnitController>();
            var list = GetShipUnits();
            foreach (var t in list)
            {
                if (t.unitSlots.Count > 0 && t != shipUnitController)
                {
                    result.Add(t);
                }
            }
            if (result.Count == 0)
            {
                // There is no unit to trade with, so the two-step click is refused.
                return false;
            }
            // The panel calls back Do or OnClickPreview with the unit that was picked.
            Singleton<UIManager>.Instance().ShowPanel<ShipDirPanel>(FilePath.shipDirPanel, UI_Layer.Middle,  (panel) =>
            {
                panel.Init(result, Do, OnClickPreview);
            },false);
        }
        // Reached both after the panel opens and for controllers that are not player-owned.
        return true;
    }
    /// <summary>
    /// A click only shows the skill text; the swap itself runs through the panel callbacks.
    /// </summary>
    public void OnClick()
    {
        SkillTextFlow();
    }
    public void OnClickPreview(ShipUnitController target)
    {
        // Runs before the null check, so a preview with no target still calls
        // OnClickTriggerPreview.
        OnClickTriggerPreview();
        if (target == null)
            return;
        datas_1.Clear();
        datas_2.Clear();
        previewTargetChanges.Clear();
        // The snapshots are taken before either list is cleared, because clearing would otherwise
        // lose the slots that must be handed over.
        foreach (ShipUnitSlot slot in shipUnitController.unitSlots)
        {
            datas_1.Add(slot);
        }
        foreach (ShipUnitSlot slot in target.unitSlots)
        {
            datas_2.Add(slot);
        }
        foreach (ShipUnitSlot slot in shipUnitController.unitSlots)
        {
            // A slot may carry real power or only preview power. Whichever is set is removed,
            // together with both empty-data lists, so the container drops everything the slot
            // contributed.
            if (slot.powerData != null)
            {
                shipUnitController.powerDataContainer.RemovePowerDataPreview(slot.powerData);
            }
            else if (slot.powerDataPreview != null)
            {
                shipUnitController.powerDataContainer.RemovePowerDataPreview(slot.powerDataPreview);
            }
            if (slot.emptyDatas.Count > 0)
            {
                foreach (PowerData p in slot.emptyDatas)
                {
                    if (p != null)
                    {
                        shipUnitController.powerDataContainer.RemovePowerDataPreview(p);
                    }
                }
            }
            if (slot.emptyDatasPreview.Count > 0)
            {
                foreach (PowerData p in slot.emptyDatasPreview)
                {
                    if (p != null)
                    {
                        shipUnitController.powerDataContainer.RemovePowerDataPreview(p);
                    }
                }
            }
        }
        shipUnitController.unitSlots.Clear();
        foreach (ShipUnitSlot slot in target.unitSlots)
        {
            if (slot.powerData != null)
            {
                target.powerDataContainer.RemovePowerDataPreview(slot.powerData);
            }
            else if (slot.powerDataPreview != null)
            {
                target.powerDataContainer.RemovePowerDataPreview(slot.powerDataPreview);
            }
            if (slot.emptyDatas.Count > 0)
            {
                foreach (PowerData p in slot.emptyDatas)
                {
                    if (p != null)
                    {
                        target.powerDataContainer.RemovePowerDataPreview(p);
                    }
                }
            }
            if (slot.emptyDatasPreview.Count > 0)
            {
                foreach (PowerData p in slot.emptyDatasPreview)
                {
                    if (p != null)
                    {
                        target.powerDataContainer.RemovePowerDataPreview(p);
                    }
                }
            }
        }
        target.unitSlots.Clear();
        // The target's slots go to this unit, and every kind of power they carry is re-added to
        // this unit's container.
        foreach (ShipUnitSlot slot in datas_2)
        {
            shipUnitController.unitSlots.Add(slot);
            if (slot.powerData != null)
            {
                shipUnitController.powerDataContainer.AddPowerDataPreview(slot.powerData);
            }
            else if (slot.powerDataPreview != null)
            {
                shipUnitController.powerDataContainer.AddPowerDataPreview(slot.powerDataPreview);
            }
            if (slot.emptyDatas.Count > 0)
            {
                foreach (PowerData p in slot.emptyDatas)
                {
                    if (p != null)
                    {
                        shipUnitController.powerDataContainer.AddPowerDataPreview(p);
                    }
                }
            }
            if (slot.emptyDatasPreview.Count > 0)
            {
                foreach (PowerData p in slot.emptyDatasPreview)
                {
                    if (p != null)
                    {
                        shipUnitController.powerDataContainer.AddPowerDataPreview(p);
                    }
                }
            }
            // Only a slot whose owner actually changes is recorded, keeping its previous owner for
            // the restore.
            if (slot.shipUnitController != shipUnitController)
            {
                previewTargetChanges.Add(slot, slot.shipUnitController);
                slot.shipUnitController = shipUnitController;
            }
        }
        // The same steps run in the other direction: this unit's old slots go to the target and
        // are recorded before being reassigned.
        foreach (ShipUnitSlot slot in datas_1)
        {
            target.unitSlots.Add(slot);
            if (slot.powerData != null)
            {
                target.powerDataContainer.AddPowerDataPreview(slot.powerData);
            }
            else if (slot.powerDataPreview != null)
            {
                target.powerDataContainer.AddPowerDataPreview(slot.powerDataPreview);
            }
            if (slot.emptyDatas.Count > 0)
            {
                foreach (PowerData p in slot.emptyDatas)
                {
                    if (p != null)
                    {
                        target.powerDataContainer.AddPowerDataPreview(p);
                    }
                }
            }
            if (slot.emptyDatasPreview.Count > 0)
            {
                foreach (PowerData p in slot.emptyDatasPreview)
                {
                    if (p != null)
                    {
                        target.powerDataContainer.AddPowerDataPreview(p);
                    }
                }
            }
            if (slot.shipUnitController != target)
            {
                previewTargetChanges.Add(slot, slot.shipUnitController);
                slot.shipUnitController = target;
            }
        }
        // Both units redraw and raise slotChange only after both lists are final.
        shipUnitController.shipUnitVisual.RefreshSlots();
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.slotChange, shipUnitController);
        target.shipUnitVisual.RefreshSlots();
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.slotChange, target);
    }
    /// <summary>
    /// Puts back the owner of each slot moved during the preview. Only shipUnitController is
    /// restored here, and the record is emptied so the next preview starts fresh.
    /// </summary>
    public void OnPreviewEndOver()
    {
        if (previewTargetChanges.Count > 0)
        {
            foreach (var change in previewTargetChanges)
            {
                change.Key.shipUnitController = change.Value;
            }
            previewTargetChanges.Clear();
        }
    }
    /// <summary>
    /// The parameterless form does nothing; the preview runs through the overload the panel calls
    /// with a target.
    /// </summary>
    public void OnClickPreview() { }
    /// <summary>
    /// Performs the real swap. Unlike the preview, it moves only powerData and emptyDatas, and it
    /// sets each moved slot's owner without recording the old one.
    /// </summary>
    private void Do(ShipUnitController target)
    {
        OnClickTrigger();
        // A null target stops here, after OnClickTrigger has already run and before the panel is
        // hidden.
        if (target == null)
            return;
        datas_1.Clear();
        datas_2.Clear();
        foreach (ShipUnitSlot slot in shipUnitController.unitSlots)
        {
            datas_1.Add(slot);
        }
        foreach (ShipUnitSlot slot in target.unitSlots)
        {
            datas_2.Add(slot);
        }
        // Power leaves the old owner's container while the slots are still listed there, before
        // unitSlots is cleared.
        foreach (ShipUnitSlot slot in shipUnitController.unitSlots)
        {
            if (slot.powerData != null)
            {
                shipUnitController.powerDataContainer.RemovePowerData(slot.powerData);
            }
            if (slot.emptyDatas.Count > 0)
            {
                foreach (PowerData p in slot.emptyDatas)
                {
                    if (p != null)
                    {
                        shipUnitController.powerDataContainer.RemovePowerData(p);
                    }
                }
            }
        }
        shipUnitController.unitSlots.Clear();
        foreach (ShipUnitSlot slot in target.unitSlots)
        {
            if (slot.powerData != null)
            {
                target.powerDataContainer.RemovePowerData(slot.powerData);
            }
            if (slot.emptyDatas.Count > 0)
            {
                foreach (PowerData p in slot.emptyDatas)
                {
                    if (p != null)
                    {
                        target.powerDataContainer.RemovePowerData(p);
                    }
                }
            }
        }
        target.unitSlots.Clear();
        // Each target slot joins this unit and its power is added here; the next loop does the
        // reverse.
        foreach (ShipUnitSlot slot in datas_2)
        {
            shipUnitController.unitSlots.Add(slot);
            if (slot.powerData != null)
            {
                shipUnitController.powerDataContainer.AddPowerData(slot.powerData);
            }
            if (slot.emptyDatas.Count > 0)
            {
                foreach (PowerData p in slot.emptyDatas)
                {
                    if (p != null)
                    {
                        shipUnitController.powerDataContainer.AddPowerData(p);
                    }
                }
            }
            slot.shipUnitController = shipUnitController;
        }
        foreach (ShipUnitSlot slot in datas_1)
        {
            target.unitSlots.Add(slot);
            if (slot.powerData != null)
            {
                target.powerDataContainer.AddPowerData(slot.powerData);
            }
            if (slot.emptyDatas.Count > 0)
            {
                foreach (PowerData p in slot.emptyDatas)
                {
                    if (p != null)
                    {
                        target.powerDataContainer.AddPowerData(p);
                    }
                }
            }
            slot.shipUnitController = target;
        }
        shipUnitController.shipUnitVisual.RefreshSlots();
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.slotChange, shipUnitController);
        target.shipUnitVisual.RefreshSlots();
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.slotChange, target);
        // The panel closes only after a completed swap.
        Singleton<UIManager>.Instance().HidePanel(FilePath.shipDirPanel);
    }

    /// <summary>
    /// Reports the same set of units that OnTwoStepClick offers as candidates.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        var list = GetShipUnits();
        foreach (var t in list)
        {
            if (t.unitSlots.Count > 0 && t != shipUnitController)
            {
                action.Invoke(t);
            }
        }
    }
}
