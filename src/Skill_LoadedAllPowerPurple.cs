/*
 * When power is loaded into this unit, loads args[0] extra power into every cannon from
 * GetShipCannons and turns on the child visual effect named Effect if it is inactive. The preview
 * loads the same extra power but never touches the effect. The range shows the same cannons.
 */
using UnityEngine;
using UnityEngine.VFX;
using DG.Tweening;

public class Skill_LoadedAllPowerPurple : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    private VisualEffect visualEffect;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // This is null when the lookup finds nothing, which the check before activation allows
        // for.
        visualEffect = FindModPartComponentByName<VisualEffect>("Effect");
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        foreach (ShipUnitController shipCannon in GetShipCannons())
        {
            shipCannon.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
        SkillTextFlow();
        // The effect is only switched on here and never off, so it stays active after the first
        // load.
        if (visualEffect != null && !visualEffect.gameObject.activeSelf)
        {
            visualEffect.gameObject.SetActive(true);
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        foreach (ShipUnitController shipCannon in GetShipCannons())
        {
            shipCannon.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController shipCannon in GetShipCannons())
        {
            action(shipCannon);
        }
    }
}
