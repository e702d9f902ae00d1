/*
 * Each time power is loaded into this unit, burns one random opposing unit that has slots and is
 * not yet burning, and plays caster and target effects.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class Skill_BurnCountDown : ShipUnitSkill, IPowerLoaded
{
    private List<ShipUnitController> list = new();
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        // The candidate list is rebuilt on every load, so units already burning drop out. An empty
        // list skips the burn and its text.
        list.Clear();
        foreach (var shipUnit in GetOppositeShipUnits())
            if (shipUnit.GetSlotNum() > 0 && shipUnit.GetBuff<Buff_Burn>() == null)
                list.Add(shipUnit);

        if (list.Count > 0)
        {
            var target = list.GetRandom("key_" + GetType().Name);
            Singleton<UIManager>.Instance().VFXEffect("Skill/BurnCaster", shipUnitController.transform.position, 2f);
            Singleton<UIManager>.Instance().VFXEffect("Skill/BurnTarget", target.transform.position, 2f);
            target.AddBuff<Buff_Burn>();
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }
}
