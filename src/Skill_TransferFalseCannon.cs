/*
 * Each player-turn pre phase, follows TransferAIC's transferAttcak flag. While it is set, an
 * active unit gets infinite sleep, the normal sprite and lights off. While it is clear, an
 * inactive unit loses its sleep, shows enable text, and turns on the active sprite and lights. It
 * starts with the lights off.
 */
using UnityEngine;
using UnityEngine.Events;

public class Skill_TransferFalseCannon : ShipUnitSkill, IPlayerTurnPre
{
    Sprite normalSprite;
    Sprite activeSprite;

    Effect_BreathingLights breathingLights;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // args[0] picks the sprite variant for both states.
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>($"Sprites/Units/cannon_slash_horizontal_{args[0]}");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>($"Sprites/Units/cannon_slash_horizontal_{args[0]}_active");
        breathingLights = shipUnitController.shipUnitVisual.shipUnitMod.GetComponentInChildren<Effect_BreathingLights>();
        breathingLights.gameObject.SetActive(false);
    }

    public void OnPlayerTurnPre()
    {

        // Needs an enemy ship whose AI controller is a TransferAIC; otherwise a cast yields null
        // and the access throws.
        if ((((shipController as EnemyShipController).AIController as TransferAIC).transferAttcak))
        {
            if (shipUnitController.shipUnitActive)
            {
                AddBuff<Buff_Sleep>().SetSleepInfinite();
                ChangeSprite(normalSprite);
                breathingLights.gameObject.SetActive(false);
            }
        }
        else
        {
            // Only a sleeping unit is woken, so the text and sprite swap happen once per change.
            if (!shipUnitController.shipUnitActive)
            {
                RemoveBuff<Buff_Sleep>();
                SkillTextFlow("SkillTextFlow/Enable");

                ChangeSprite(activeSprite);
                breathingLights.gameObject.SetActive(true);
            }
        }
    }
}
