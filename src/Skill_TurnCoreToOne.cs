/*
 * While its unit holds loaded power, sets every entry of the power core's two weight lists to 1
 * and restores them at the start of the next player turn. OnPowerLoaded saves each weight's
 * current power in powerWeights before overwriting it. OnPlayerTurnPre writes the saved values
 * back, empties the dictionary and hides the light part. It also yells on even rounds when the
 * enemy ship is not in a break turn.
 */
using System.Collections.Generic;
using UnityEngine;
public class Skill_TurnCoreToOne : ShipUnitSkill ,IPowerLoaded,IPlayerTurnPre {
    private GameObject light;
    /// <summary>
    /// Maps each flattened weight to the power it had before; it is empty when no restore is
    /// pending.
    /// </summary>
    private Dictionary<PowerWeight, int> powerWeights = new Dictionary<PowerWeight, int>();
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        light = FindModPartByNames("trans", "light");
    }
    public void OnPlayerTurnPre()
    {
        if (powerWeights.Count > 0)
        {
            foreach (var item in powerWeights)
            {
                Singleton<PowerManager>.Instance().powerCore.ResetWeight(item.Key, item.Value);
            }
            powerWeights.Clear();
        }
        if(light != null)
        {
            light.gameObject.SetActive(false);
        }
        // Casts shipController to EnemyShipController, so this skill expects an enemy ship; round
        // 4 yells and round 5 does not.
        if(Singleton<BattleManager>.Instance().round%2 == 0 &&(shipController as EnemyShipController).breakSystem.breakTurn == false)
        {
            Yell("CustomYell/802_1", "CustomYell/802_2", "CustomYell/802_3");
        }
    }
    public void OnPowerLoaded(PowerData powerData)
    {
        // Only power loaded into this skill's own unit counts.
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        // Both weight lists feed one dictionary; a weight already saved earlier this turn keeps
        // its first saved value.
        foreach (var item in Singleton<PowerManager>.Instance().powerCore.powerWeights)
        {
            if (!powerWeights.ContainsKey(item)) powerWeights.Add(item, item.power);
            Singleton<PowerManager>.Instance().powerCore.ResetWeight(item, 1);
        }
        foreach (var item in Singleton<PowerManager>.Instance().powerCore.powerWeightsCD)
        {
            if (!powerWeights.ContainsKey(item)) powerWeights.Add(item, item.power);
            Singleton<PowerManager>.Instance().powerCore.ResetWeight(item, 1);
        }
        SkillTextFlow();
        if (light != null)
        {
            light.gameObject.SetActive(true);
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }
}
