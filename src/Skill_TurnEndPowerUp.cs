/*
 * On click, adds args[0] to every hand power that has white among its colours; with args[0] of 2,
 * a white 3 becomes 5.
 */
using UnityEngine;
public class Skill_TurnEndPowerUp : ShipUnitSkill,IUse ,IClick{
    public void OnClick()
    {
        foreach(var item in Singleton<PowerManager>.Instance().GetHandPowers())
        {
            if (item.powerColors.HasColor(PowerColor.White))
            {
                item.power += args[0];
            }
        }
        SkillTextFlow();
    }
    public void OnClickPreview()
    {
        foreach (var item in Singleton<PowerManager>.Instance().GetHandPowersPreview())
        {
            // The preview changes only powers whose colour and value are both shown, so hidden
            // hand powers keep their values in the preview.
            if (item.showPowerColor && item.showPower && item.powerColors.HasColor(PowerColor.White))
            {
                item.power += args[0];
            }
        }   
    }
}
