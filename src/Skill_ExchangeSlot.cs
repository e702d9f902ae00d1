/*
 * Swaps slot contents between units to the right and units to the left of this one once power
 * finishes loading into this unit. Both directions are gathered first. Units that appear on both
 * sides or have no slots are dropped, and the shorter side is padded so the two lists pair up
 * index by index. For each pair, the slots and their power move from one controller's
 * powerDataContainer to the other, slot ownership is rewritten, the visuals refresh and slotChange
 * fires. The preview handler repeats these steps with the preview container calls, and both
 * handlers reuse the three list fields as scratch space.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_ExchangeSlot : ShipUnitSkill, IPowerLoadedAfter, IRangeEffectUnit
{
    /// <summary>
    /// Scratch list of controllers to drop from both sides. A controller found on both sides is
    /// added twice, which is harmless because the second Remove finds nothing.
    /// </summary>
    private List<ShipUnitController> same = new List<ShipUnitController>();
    /// <summary>
    /// Snapshots of one pair's slots, taken before the controllers' own lists are cleared and
    /// refilled for every pair.
    /// </summary>
    private List<ShipUnitSlot> rightDatas = new List<ShipUnitSlot>();
    private List<ShipUnitSlot> leftDatas = new List<ShipUnitSlot>();

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        // Only a load into this skill's own unit starts the swap; loads elsewhere on the ship are
        // ignored.
        if (powerData.shipUnitController != shipUnitController)
            return;
        var rightActiveShipUnitControllers = GetDirUnitsByTag(ShipUnitTag.NoLimit, Vector2Int.right);
        var leftActiveShipUnitControllers = GetDirUnitsByTag(ShipUnitTag.NoLimit, Vector2Int.left);

        // Cleared on each call because the field keeps its contents between calls.
        same.Clear();
        foreach (ShipUnitController controller in rightActiveShipUnitControllers)
        {
            // A unit in both lists would be swapped with itself, and a slotless unit has nothing
            // to give, so both are excluded.
            if (leftActiveShipUnitControllers.Contains(controller) || controller.unitSlots.Count == 0)
            {
                same.Add(controller);
            }
        }
        foreach (ShipUnitController controller in leftActiveShipUnitControllers)
        {
            if (rightActiveShipUnitControllers.Contains(controller) || controller.unitSlots.Count == 0)
            {
                same.Add(controller);
            }
        }
        foreach (ShipUnitController controller in same)
        {
            rightActiveShipUnitControllers.Remove(controller);
            leftActiveShipUnitControllers.Remove(controller);
        }
        // With nothing left on one side there is no partner to swap with, so the call ends without
        // the skill text.
        if (rightActiveShipUnitControllers.Count == 0 || leftActiveShipUnitControllers.Count == 0)
        {
            return;
        }
        // Pads the shorter list by cycling through its own entries. The list grows while the loop
        // runs, so index i is always valid. Example: right [A,B] and left [C,D,E,F,G] give diff 3,
        // and right becomes [A,B,A,B,A], so A swaps again at index 2 using the slots it got from
        // C.
        if (rightActiveShipUnitControllers.Count < leftActiveShipUnitControllers.Count)
        {
            int diff = leftActiveShipUnitControllers.Count - rightActiveShipUnitControllers.Count;
            for (int i = 0; i < diff; i++)
            {
                rightActiveShipUnitControllers.Add(rightActiveShipUnitControllers[i]);
            }
        }
        else if (rightActiveShipUnitControllers.Count > leftActiveShipUnitControllers.Count)
        {
            int diff = rightActiveShipUnitControllers.Count - leftActiveShipUnitControllers.Count;
            for (int i = 0; i < diff; i++)
            {
                leftActiveShipUnitControllers.Add(leftActiveShipUnitControllers[i]);
            }
        }
        // Each index is one pair. A repeated controller is handled again with whatever slots it
        // holds after its earlier pairing.
        for (int i = 0; i < rightActiveShipUnitControllers.Count; i++)
        {
            // The copies are needed because unitSlots is cleared below, and the old slots must
            // still be handed to the partner.
            rightDatas.Clear();
            leftDatas.Clear();
            foreach (ShipUnitSlot slot in rightActiveShipUnitControllers[i].unitSlots)
            {
                rightDatas.Add(slot);
            }
            foreach (ShipUnitSlot slot in leftActiveShipUnitControllers[i].unitSlots)
            {
                leftDatas.Add(slot);
            }
            // Power is taken out of the old owner's container before the list is cleared, while
            // the slots still belong to it, so each container only counts power from slots it
            // holds.
            foreach (ShipUnitSlot slot in rightActiveShipUnitControllers[i].unitSlots)
            {
                if (slot.powerData != null)
                    rightActiveShipUnitControllers[i].powerDataContainer.RemovePowerData(slot.powerData);
            }
            rightActiveShipUnitControllers[i].unitSlots.Clear();
            foreach (ShipUnitSlot slot in leftActiveShipUnitControllers[i].unitSlots)
            {
                if (slot.powerData != null)
                    leftActiveShipUnitControllers[i].powerDataContainer.RemovePowerData(slot.powerData);
            }
            leftActiveShipUnitControllers[i].unitSlots.Clear();
            // Left slots move to the right controller: each slot is listed, its power is added to
            // the new container, and its owner field is reassigned so later lookups from the slot
            // reach the new controller.
            foreach (ShipUnitSlot slot in leftDatas)
            {
                rightActiveShipUnitControllers[i].unitSlots.Add(slot);
                if (slot.powerData != null)
                    rightActiveShipUnitControllers[i].powerDataContainer.AddPowerData(slot.powerData);
                slot.shipUnitController = rightActiveShipUnitControllers[i];
            }
            foreach (ShipUnitSlot slot in rightDatas)
            {
                leftActiveShipUnitControllers[i].unitSlots.Add(slot);
                if (slot.powerData != null)
                    leftActiveShipUnitControllers[i].powerDataContainer.AddPowerData(slot.powerData);
                slot.shipUnitController = leftActiveShipUnitControllers[i];
            }
            // Both sides refresh and are announced after the swap, so listeners see the final slot
            // lists of the pair.
            rightActiveShipUnitControllers[i].shipUnitVisual.RefreshSlots();
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.slotChange, rightActiveShipUnitControllers[i]);
            leftActiveShipUnitControllers[i].shipUnitVisual.RefreshSlots();
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.slotChange, leftActiveShipUnitControllers[i]);
        }
        // The skill text shows only when at least one pair was swapped, since the earlier returns
        // skip it.
        SkillTextFlow();
    }
    /// <summary>
    /// Mirrors OnPowerLoadedAfter step for step but uses the preview add and remove calls and shows
    /// no skill text. It still rewrites slot.shipUnitController and the unitSlots lists.
    /// </summary>
    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        var rightActiveShipUnitControllers = GetDirUnitsByTag(ShipUnitTag.NoLimit, Vector2Int.right);
        var leftActiveShipUnitControllers = GetDirUnitsByTag(ShipUnitTag.NoLimit, Vector2Int.left);

        same.Clear();
        foreach (ShipUnitController controller in rightActiveShipUnitControllers)
        {
            if (leftActiveShipUnitControllers.Contains(controller) || controller.unitSlots.Count == 0)
            {
                same.Add(controller);
            }
        }
        foreach (ShipUnitController controller in leftActiveShipUnitControllers)
        {
            if (rightActiveShipUnitControllers.Contains(controller) || controller.unitSlots.Count == 0)
            {
                same.Add(controller);
            }
        }
        foreach (ShipUnitController controller in same)
        {
            rightActiveShipUnitControllers.Remove(controller);
            leftActiveShipUnitControllers.Remove(controller);
        }
        if (rightActiveShipUnitControllers.Count == 0 || leftActiveShipUnitControllers.Count == 0)
        {
            return;
        }
        if (rightActiveShipUnitControllers.Count < leftActiveShipUnitControllers.Count)
        {
            int diff = leftActiveShipUnitControllers.Count - rightActiveShipUnitControllers.Count;
            for (int i = 0; i < diff; i++)
            {
                rightActiveShipUnitControllers.Add(rightActiveShipUnitControllers[i]);
            }
        }
        else if (rightActiveShipUnitControllers.Count > leftActiveShipUnitControllers.Count)
        {
            int diff = rightActiveShipUnitControllers.Count - leftActiveShipUnitControllers.Count;
            for (int i = 0; i < diff; i++)
            {
                leftActiveShipUnitControllers.Add(leftActiveShipUnitControllers[i]);
            }
        }
        for (int i = 0; i < rightActiveShipUnitControllers.Count; i++)
        {
            rightDatas.Clear();
            leftDatas.Clear();
            foreach (ShipUnitSlot slot in rightActiveShipUnitControllers[i].unitSlots)
            {
                rightDatas.Add(slot);
            }
            foreach (ShipUnitSlot slot in leftActiveShipUnitControllers[i].unitSlots)
            {
                leftDatas.Add(slot);
            }
            foreach (ShipUnitSlot slot in rightActiveShipUnitControllers[i].unitSlots)
            {
                if (slot.powerData != null)
                    rightActiveShipUnitControllers[i].powerDataContainer.RemovePowerDataPreview(slot.powerData);
            }
            rightActiveShipUnitControllers[i].unitSlots.Clear();
            foreach (ShipUnitSlot slot in leftActiveShipUnitControllers[i].unitSlots)
            {
                if (slot.powerData != null)
                    leftActiveShipUnitControllers[i].powerDataContainer.RemovePowerDataPreview(slot.powerData);
            }
            leftActiveShipUnitControllers[i].unitSlots.Clear();
            foreach (ShipUnitSlot slot in leftDatas)
            {
                rightActiveShipUnitControllers[i].unitSlots.Add(slot);
                if (slot.powerData != null)
                    rightActiveShipUnitControllers[i].powerDataContainer.AddPowerDataPreview(slot.powerData);
                slot.shipUnitController = rightActiveShipUnitControllers[i];
            }
            foreach (ShipUnitSlot slot in rightDatas)
            {
                leftActiveShipUnitControllers[i].unitSlots.Add(slot);
                if (slot.powerData != null)
                    leftActiveShipUnitControllers[i].powerDataContainer.AddPowerDataPreview(slot.powerData);
                slot.shipUnitController = leftActiveShipUnitControllers[i];
            }
            rightActiveShipUnitControllers[i].shipUnitVisual.RefreshSlots();
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.slotChange, rightActiveShipUnitControllers[i]);
            leftActiveShipUnitControllers[i].shipUnitVisual.RefreshSlots();
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.slotChange, leftActiveShipUnitControllers[i]);
        }
    }

    /// <summary>
    /// Reports every unit on the left and on the right, matching the two directions the swap draws
    /// from, without the filtering the swap applies.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((ShipUnitController unit) =>
        {
            action.Invoke(unit);
        }, ShipUnitTag.NoLimit, Vector2Int.left, Vector2Int.right);
    }
}
