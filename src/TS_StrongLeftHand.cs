/*
 * When power loads into an own unit, checks two things: that the power came from the leftmost
 * energy in the hand, and that this energy's power is at least the value GetGreatestPower returns.
 * If both hold, loads args[0] extra power into every own cannon and blinks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_StrongLeftHand : TreasureSkill,
    ILoadPower{
    public void OnLoadPower(PowerData powerData){
        if (!IsSameFlag(powerData.shipUnitController)){
            return;
        }
        var energy = Singleton<PowerManager>.Instance().GetLeftestHandPowerEnergyData();

        var greatest = Singleton<PowerManager>.Instance().GetGreatestPower();
        if (energy == powerData.from && greatest <= energy.power){
            foreach (var v in GetShipCannons()){
                v.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            }

            Blink();
        }
    }

    public void OnLoadPowerPreview(PowerData powerData){
        if (!IsSameFlag(powerData.shipUnitController)){
            return;
        }
        var energy = Singleton<PowerManager>.Instance().GetLeftestHandPowerEnergyDataPreview();

        var greatest = Singleton<PowerManager>.Instance().GetGreatestPowerPreview();
        // The preview side also needs showPower set, and it matches the loaded power's source
        // through its preview counterpart before comparing.
        if (energy.showPower && energy == Singleton<PowerManager>.Instance().GetPreviewByEnergyData(powerData.from) && greatest <= energy.power){
            foreach (var v in GetShipCannons()){
                v.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }

            BlinkPreview();
        }
    }
}
