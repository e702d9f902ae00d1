/*
 * When power loads into this unit, one opposing unit on the opposite line that has slots and no
 * Buff_Grip is picked at random. Caster and target effects play and the picked unit gets
 * Buff_Grip. The range hook shows every opposing unit there with slots, in battle only. Player
 * turns end with a yell in rounds 2, 6, 10 and so on.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public class Skill_GripEnemy : ShipUnitSkill,IPowerLoaded,IRangeEffectUnit,IPlayerTurnEnd
{
    /// <summary>
    /// Scratch list of candidates, cleared before each use.
    /// </summary>
    List<ShipUnitController> list = new List<ShipUnitController>();
    public void OnPlayerTurnEnd()
    {
        if(BattleManager.Instance().round % 4 == 2)
        {
            this.Yell("CustomYell/604_1", "CustomYell/604_2","CustomYell/604_3");
        }
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
        {
            return;
        }
        list.Clear();
        foreach (var shipUnitController in GetOppositeShipUnitsByLine(OppositeShipY()))
        {
            // Units already gripped or without slots are skipped, so this path does not grip the
            // same unit twice.
            if(shipUnitController.GetBuff<Buff_Grip>() == null && shipUnitController.GetSlotNum() > 0)
            {
                list.Add(shipUnitController);
            }
        }
        // With no candidate, nothing happens, not even the skill text.
        if (list.Count > 0)
        {
            // The random pick uses a key built from the class name, the same pattern as the other
            // shuffled skills.
            var rand = Utils.UtilsClass.GetRandom(list, "key_" + this.GetType().Name);
            UIManager.Instance().VFXEffect("Skill/GripCaster", this.shipUnitController.transform.position, 2f);
            UIManager.Instance().VFXEffect("Skill/GripTarget", rand.transform.position, 2f);
            rand.AddBuff<Buff_Grip>();
            this.SkillTextFlowSpecial();
        }
            
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        if (!BattleManager.Instance().inBattle)
        {
            return;
        }
        list.Clear();
        foreach (var shipUnitController in GetOppositeShipUnitsByLine(OppositeShipY()))
        {
            if ( shipUnitController.GetSlotNum() > 0)
            {
                action(shipUnitController);
            }
        }
    }
}
