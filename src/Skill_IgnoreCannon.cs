/*
 * Switches this unit between two sprite parts named "0" and "1" when it is marked or unmarked. It
 * cross-fades them with DOTween and hides or shows the slot backgrounds and shadows. The sprite
 * being shown becomes both the mod's slot-based renderer and its first sprite renderer, and it
 * takes over the current slot-based material. The previous renderer falls back to the default
 * material. InitControllerAfter must have looked up both parts before OnMark runs.
 */
using UnityEngine;
using DG;
using DG.Tweening;

public class Skill_IgnoreCannon : ShipUnitSkill, IMark
{
    SpriteRenderer deviceSpriteDisable;
    SpriteRenderer deviceSpriteEnable;
    /// <summary>
    /// Fully transparent white, used as the fade-out target for the sprite being hidden.
    /// </summary>
    Color transparency = new Color(1, 1, 1, 0);
    float duration = 0.5f;
    Tween deviceSpriteEnableTween;
    Tween deviceSpriteDisableTween;

    public override void InitControllerAfter()
    {
        base.InitControllerAfter();
        deviceSpriteEnable = FindModPartComponentByName<SpriteRenderer>("0");
        deviceSpriteDisable = FindModPartComponentByName<SpriteRenderer>("1");
    }

    public void OnMark(bool trigger)
    {
        // Kills any fade that is still running, so that a quick mark followed by an unmark does
        // not leave two tweens driving the same colour.
        if (deviceSpriteEnableTween != null)
        {
            deviceSpriteEnableTween.Kill();
        }

        if (deviceSpriteDisableTween != null)
        {
            deviceSpriteDisableTween.Kill();
        }

        if (trigger)
        {
            foreach (ShipUnitSlot unitSlot in shipUnitController.unitSlots)
            {
                unitSlot.slotVisual.background.enabled = false;
            }

            foreach (SpriteRenderer shadow in shipUnitController.shipUnitVisual.shipUnitMod.shadows)
            {
                shadow.gameObject.SetActive(false);
            }
            // The steps must stay in this order. First the incoming sprite copies the current
            // material, then the old renderer is reset, and only then is the incoming sprite
            // recorded. Resetting first would hand the incoming sprite the default material.
            deviceSpriteDisable.material = shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer.material;
            // When the incoming sprite already is the slot-based renderer, the reset is skipped so
            // it keeps the material it just received.
            if (shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer != deviceSpriteDisable)
                shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer.material = shipUnitController.shipUnitVisual.shipUnitMod.defaultMaterial;
            shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer = deviceSpriteDisable;
            // Index 0 is replaced as well, so that any code reading the first sprite renderer gets
            // the visible one.
            shipUnitController.shipUnitVisual.shipUnitMod.spriteRenderers[0] = deviceSpriteDisable;
            deviceSpriteEnableTween = deviceSpriteEnable.DOColor(transparency, duration);
            deviceSpriteDisableTween = deviceSpriteDisable.DOColor(Color.white, duration);
        }
        else
        {
            // Unmarking mirrors the branch above with the two sprites swapped.
            foreach (ShipUnitSlot unitSlot in shipUnitController.unitSlots)
            {
                unitSlot.slotVisual.background.enabled = true;
            }

            foreach (SpriteRenderer shadow in shipUnitController.shipUnitVisual.shipUnitMod.shadows)
            {
                shadow.gameObject.SetActive(true);
            }
            deviceSpriteEnable.material = shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer.material;
            if (shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer != deviceSpriteEnable)
                shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer.material = shipUnitController.shipUnitVisual.shipUnitMod.defaultMaterial;
            shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer = deviceSpriteEnable;
            shipUnitController.shipUnitVisual.shipUnitMod.spriteRenderers[0] = deviceSpriteEnable;
            deviceSpriteDisableTween = deviceSpriteDisable.DOColor(transparency, duration);
            deviceSpriteEnableTween = deviceSpriteEnable.DOColor(Color.white, duration);
        }
    }
}
