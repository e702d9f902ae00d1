/*
 * When this unit itself is loaded with power, calls SetCurrentShield_Battle with args[0] on the
 * ship data. In preview it only registers args[0] through SignShieldHealPreview.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using Utils;
using UnityEngine.EventSystems;
using TMPro;

public class Skill_RecoverShield : ShipUnitSkill, ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;

        shipData.SetCurrentShield_Battle(args[0]);
        SkillTextFlow();
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;

        shipController.SignShieldHealPreview(args[0]);
    }
}
