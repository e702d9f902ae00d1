/*
 * On overclock, creates nine powers of the colour in args[0] and shows the skill text; the preview
 * twin creates them through CreatePowerPreview.
 */
using UnityEngine;

/// <summary>
/// 85寸机炮：过载生成9库能量
/// </summary>
public class Skill_OverclockTopClass : ShipUnitSkill, IOverclock
{
    public void OnOverclock(PowerData powerData)
    {

        CreatePower(9, (PowerColor)args[0], true);

        SkillTextFlow();
    }

    public void OnOverclockPreview(PowerData powerData)
    {
       
        CreatePowerPreview(9, (PowerColor)args[0]);
    }
}
