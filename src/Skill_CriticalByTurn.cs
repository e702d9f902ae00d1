/*
 * Charging adds a public source to this unit's Buff_PowerRate and shows the Electric part. The
 * part is hidden again when turn calculation ends. Preview adds only the preview buff source and
 * changes no visuals.
 */
using UnityEngine;

public class Skill_CriticalByTurn : ShipUnitSkill, ICharge, ITurnCaculateEnd
{
    private GameObject electric;

    public override void InitControllerAfter()
    {
        base.InitControllerAfter();
        // Looked up once after init and may be null, hence the guards below.
        electric = FindModPartByName("Electric");
    }

    public void OnCharge()
    {
        shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic();
        SkillTextFlow();
        if (electric != null)
            electric.SetActive(true);
    }

    public void OnTurnCaculateEnd()
    {
        if (electric != null)
            electric.SetActive(false);
    }

    public void OnChargePreview()
    {
        shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePublicPreview();
    }
}
