/*
 * While its unit holds loaded power, turns every entry of the power colour core's two weight lists
 * white, and restores the saved colours at the start of the next player turn. OnPowerLoaded
 * records each entry's colours in powerColorWeights before overwriting them. OnPlayerTurnPre
 * writes them back, empties the dictionary and hides the light part.
 */
using System.Collections.Generic;
using UnityEngine;
public class Skill_TurnCoreToWhite : ShipUnitSkill ,IPowerLoaded,IPlayerTurnPre {
    private GameObject light;
    /// <summary>
    /// Maps each whitened weight to the colours it had before; it is empty when no restore is
    /// pending.
    /// </summary>
    private Dictionary<PowerColorWeight, PowerColors> powerColorWeights = new Dictionary<PowerColorWeight, PowerColors>();
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        light = FindModPartByNames("trans", "light");
    }
    public void OnPlayerTurnPre()
    {
        if (powerColorWeights.Count > 0)
        {
            foreach (var item in powerColorWeights)
            {
                Singleton<PowerManager>.Instance().powerColorCore.ResetWeight(item.Key, item.Value);
            }
            powerColorWeights.Clear();
        }
        if (light != null)
        {
            light.gameObject.SetActive(false);
        }
    }
    public void OnPowerLoaded(PowerData powerData)
    {
        // Only power loaded into this skill's own unit counts.
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        // Colours already saved this turn are kept, so the original colours get restored.
        foreach (var item in Singleton<PowerManager>.Instance().powerColorCore.powerColorWeights)
        {
            if (!powerColorWeights.ContainsKey(item))
            {
                powerColorWeights.Add(item, item.powerColors);
            }
            // Each entry gets a fresh PowerColors instance that holds only white.
            Singleton<PowerManager>.Instance().powerColorCore.ResetWeight(item, new PowerColors(PowerColor.White));
        }
        foreach (var item in Singleton<PowerManager>.Instance().powerColorCore.powerColorWeightsCD)
        {
            if (!powerColorWeights.ContainsKey(item))
            {
                powerColorWeights.Add(item, item.powerColors);
            }
            Singleton<PowerManager>.Instance().powerColorCore.ResetWeight(item, new PowerColors(PowerColor.White));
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
