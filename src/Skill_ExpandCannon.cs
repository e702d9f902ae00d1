/*
 * Adds args[0] slots whenever this unit receives power, and keeps the cannon's sprite matched to
 * its slot count. Six sprites are loaded at init and indexed by slot count minus one, so a unit
 * with 3 slots shows cannon_slot_expand_3. A refreshSlotVisual listener is added when the battle
 * skill starts and removed when it ends, and it redraws only for this unit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Skill_ExpandCannon : ShipUnitSkill, IPowerLoaded
{
    /// <summary>
    /// Index i holds the sprite for i + 1 slots; it is empty until OnInitController runs, so
    /// Refresh returns early before then.
    /// </summary>
    List<Sprite> sprites = new List<Sprite>();
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        sprites.Add(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUnits + "cannon_slot_expand_1"));
        sprites.Add(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUnits + "cannon_slot_expand_2"));
        sprites.Add(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUnits + "cannon_slot_expand_3"));
        sprites.Add(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUnits + "cannon_slot_expand_4"));
        sprites.Add(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUnits + "cannon_slot_expand_5"));
        sprites.Add(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUnits + "cannon_slot_expand_6"));
    }

    public override void InitControllerAfter()
    {
        base.InitControllerAfter();
        Refresh();
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // Paired with the removal in RemoveBattleSkill, so the listener does not outlive the
        // skill.
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController, List<ShipUnitSlot>>(EventName.refreshSlotVisual, Refresh);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController, List<ShipUnitSlot>>(EventName.refreshSlotVisual, Refresh);
    }

    private void Refresh(ShipUnitController shipUnitController, List<ShipUnitSlot> shipUnitSlots)
    {
        // Ignores events raised for other units.
        if (this.shipUnitController != shipUnitController)
            return;
        Refresh();
    }

    private void Refresh()
    {
        // Skips units with no slots, where Count - 1 would be -1.
        if (shipUnitController.unitSlots.Count == 0 || sprites.Count == 0)
            return;
        ChangeSprite(sprites[shipUnitController.unitSlots.Count - 1]);
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (shipUnitController != powerData.shipUnitController)
            return;
        shipUnitController.AddSlotInBattle(args[0]);
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (shipUnitController != powerData.shipUnitController)
            return;
        shipUnitController.AddSlotInBattlePreview(args[0]);
    }
}
