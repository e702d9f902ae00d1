/*
 * Boosts power loaded from one hand slot and marks that slot. The slot is the args[0]-th hand
 * power, counted from 1, and loads coming from it get args[1] extra power. A mark object is loaded
 * for the battle and moved onto that power's controller whenever powers are created, loaded or
 * destroyed. It is hidden when the hand is too short or the slot has no controller. Preview
 * handlers give the same bonus against the preview hand without moving the mark.
 */
using UnityEngine;

public class TA_HandPowerUp : TalentSkill, ILoadPower, ICreatedPower, IPowerLoadedAfterOver, IDestroyPowerCore
{
    /// <summary>
    /// One mark per talent. It is loaded in InitBattleSkill, or again by RefreshMark if missing,
    /// and destroyed when the battle skill is removed.
    /// </summary>
    private GameObject mark;

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        if (mark == null)
        {
            mark = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectTalent + "UI_TA_HandPowerUp_Mark");
            mark.gameObject.SetActive(false);
        }
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        if (mark != null)
        {
            Object.Destroy(mark);
        }
    }

    public void OnCreatedPower(EnergyData energyData)
    {
        RefreshMark();
    }

    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {

    }

    public void OnPowerLoadedAfterOver(PowerData powerData)
    {
        // Uses the same source checks as OnLoadPower, so the mark only refreshes for loads from a
        // power that has a controller.
        if (powerData.from == null)
        {
            return;
        }
        if (powerData.from.powerController == null)
        {
            return;
        }
        RefreshMark();
    }

    public void OnPowerLoadedAfterOverPreview(PowerData powerData)
    {

    }

    public void OnDestroyPowerCore(EnergyData energyData)
    {
        RefreshMark();
    }

    public void OnDestroyPowerCorePreview(EnergyDataPreview energyData)
    {

    }

    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.from == null)
        {
            return;
        }
        if (powerData.from.powerController == null)
        {
            return;
        }
        // For example, args[0]=2 needs at least two hand powers and compares the load against
        // index 1, the second power.
        if (Singleton<PowerManager>.Instance().GetHandPowers().Count < args[0])
        {
            return;
        }
        if (powerData.from != Singleton<PowerManager>.Instance().GetHandPowers()[args[0] - 1])
        {
            return;
        }
        powerData.power += args[1];
        RefreshMark();
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.from == null)
        {
            return;
        }
        if (powerData.from.powerController == null)
        {
            return;
        }
        if (Singleton<PowerManager>.Instance().GetHandPowersPreview().Count < args[0])
        {
            return;
        }
        // Preview hand entries wrap their energy, so the comparison goes through energyData.
        if (powerData.from != Singleton<PowerManager>.Instance().GetHandPowersPreview()[args[0] - 1].energyData)
        {
            return;
        }
        powerData.power += args[1];
    }

    private void RefreshMark()
    {
        if (mark == null)
        {
            mark = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectTalent + "UI_TA_HandPowerUp_Mark");
        }
        if (mark == null)
        {
            return;
        }
        if (Singleton<PowerManager>.Instance().GetHandPowers().Count < args[0])
        {
            // When the slot is out of range, the mark is detached from any controller and hidden.
            mark.transform.SetParent(null);
            mark.gameObject.SetActive(false);
            return;
        }
        var pc = Singleton<PowerManager>.Instance().GetHandPowers()[args[0] - 1].powerController;
        if (pc == null)
        {
            mark.transform.SetParent(null);
            mark.gameObject.SetActive(false);
            return;
        }
        mark.gameObject.SetActive(true);
        // Parented under aboveBase and reset to the local origin and unit scale, so it sits on top
        // of that power.
        mark.transform.SetParent(pc.aboveBase);
        mark.transform.localPosition = Vector3.zero;
        mark.transform.localScale = Vector3.one;
        var rt = pc.aboveBase.GetComponent<RectTransform>();
        if (rt != null)
        {
            // Rebuilds the layout under aboveBase now, so the new child is placed without waiting
            // for the next layout pass.
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
        }
    }
}
