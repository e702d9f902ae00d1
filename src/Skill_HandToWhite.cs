/*
 * Turns non-white hand powers white and adds power to them: args[0] for purple and args[1] for
 * blue. OnClick does this to the real hand. OnClickPreview does the same pass on the preview
 * copies without calling SkillTextFlow. OnUpdater keeps the Buff_Use's useable flag in step with
 * whether any hand power can still be converted, and it ends this unit's preview when that flag
 * turns off.
 */
using UnityEngine;

public class Skill_HandToWhite : ShipUnitSkill, IUse, IClick, IUpdater
{
    private Buff_Use buff;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        buff = GetBuff<Buff_Use>();
        if (buff != null)
        {
            buff.sameTimeOrder = 1;
        }
    }

    public void OnClick()
    {
        foreach (EnergyData item in Singleton<PowerManager>.Instance().GetHandPowers())
        {
            if (!item.powerColors.HasColor(PowerColor.White))
            {
                if (item.powerColors.HasColor(PowerColor.Purple))
                {
                    // Purple is checked first, so a power that has both purple and blue gets
                    // args[0], and only its purple is swapped to white.
                    item.power += args[0];
                    item.SetColorTo(PowerColor.Purple, PowerColor.White);
                }
                else if (item.powerColors.HasColor(PowerColor.Blue))
                {
                    item.power += args[1];
                    item.SetColorTo(PowerColor.Blue, PowerColor.White);
                }
            }
        }
        SkillTextFlow();
    }

    public void OnUpdater()
    {
        //如果buff为null，获取一下buff
        if (buff == null)
        {
            // The buff may still be null after OnInitController, so it is looked up again on each
            // update until one is found.
            buff = GetBuff<Buff_Use>();
        }
        if (buff == null)
        {
            return;
        }
        foreach (EnergyData item in Singleton<PowerManager>.Instance().GetHandPowers())
        {
            if (!item.powerColors.HasColor(PowerColor.White))
            {
                if (item.powerColors.HasColor(PowerColor.Purple) || item.powerColors.HasColor(PowerColor.Blue))
                {
                    buff.useable = true;
                    // One convertible power is enough, and returning here leaves useable true
                    // without touching the preview.
                    return;
                }
            }
        }
        // This runs only when no hand power qualifies. The preview is ended only when useable
        // flips from true to false and this unit is the one being previewed.
        if (buff.useable)
        {
            buff.useable = false;
            if (Singleton<PreviewManager>.Instance().isPreviewing && Singleton<PreviewManager>.Instance().previewUnit == shipUnitController)
            {
                Singleton<PreviewManager>.Instance().EndPreview();
            }
        }
    }

    public void OnClickPreview()
    {
        foreach (EnergyDataPreview item in Singleton<PowerManager>.Instance().GetHandPowersPreview())
        {
            if (!item.powerColors.HasColor(PowerColor.White))
            {
                if (item.powerColors.HasColor(PowerColor.Purple))
                {
                    item.power += args[0];
                    item.SetColorTo(PowerColor.Purple, PowerColor.White);
                }
                else if (item.powerColors.HasColor(PowerColor.Blue))
                {
                    item.power += args[1];
                    item.SetColorTo(PowerColor.Blue, PowerColor.White);
                }
            }
        }
    }
}
