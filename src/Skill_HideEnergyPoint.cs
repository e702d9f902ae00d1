/*
 * Runs every update. In preview, each preview hand power has its number and colour hidden.
 * Otherwise, only the leftmost hand power keeps its number visible, and every hand power's text is
 * set to the leftmost power's value. Battle start shows the special text.
 */
using UnityEngine;

public class Skill_HideEnergyPoint : ShipUnitSkill, IBattleStart,IUpdater
{
    private EnergyData energyData;
    public void OnBattleStart()
    {
        this.SkillTextFlowSpecial();
    }

    public void OnUpdater()
    {
        if (PreviewManager.Instance().isPreviewing)
        {
            foreach (var item in PowerManager.Instance().GetHandPowersPreview())
            {
                item.showPower = false;
                item.showPowerColor = false;
            }
        }
        else
        {
            energyData = PowerManager.Instance().GetLeftestHandPowerEnergyData();
            foreach (var item in PowerManager.Instance().GetHandPowers())
            {
                // The leftmost power is matched by comparing each hand power with its energy data,
                // so every other power hides its number.
                item.powerController.hideNum = !(item == energyData);
                item.powerController.SetText(energyData.power);
            }
        }
    }
}
