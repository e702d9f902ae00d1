/*
 * Records each PowerData with a from value that is loaded into this unit, together with the round
 * it arrived in. After the player's turn, entries from exactly one round earlier are loaded again
 * as energy with the same power and colors.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_Eternity : ShipUnitSkill, IPlayerTurnAfter, IPowerLoadedAfter
{
    [CopyThis]
    Dictionary<PowerData, int> energyDatas = new Dictionary<PowerData, int>();
    [CopyThis]
    List<PowerData> temp = new List<PowerData>();
    public void OnPlayerTurnAfter()
    {
        temp.Clear();
        int round = Singleton<BattleManager>.Instance().round;
        foreach (var item in energyDatas)
        {
            // Data recorded in round 4 fires after the player's turn in round 5; in later rounds
            // the difference exceeds 1, so it does not fire again.
            if (round-item.Value==1)
            {
                temp.Add(item.Key);
            }
        }
        // Matches are gathered into temp first, so loading energy does not happen while
        // energyDatas is being enumerated.
        if (temp.Count > 0)
        {
            foreach (var item in temp)
            {
                if (item.from.powerController != null)
                    item.from.powerController = null;
                shipUnitController.LoadEnergy(new EnergyData(item.power, item.GetFromPowerColors()));
            }
            temp.Clear();
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        if (powerData.from != null && !energyDatas.ContainsKey(powerData))
        {
            energyDatas.Add(powerData, Singleton<BattleManager>.Instance().round);
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
    }
}
