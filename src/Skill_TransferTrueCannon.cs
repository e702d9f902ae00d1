/*
 * Each player-turn pre phase, follows TransferAIC's transferAttcak flag. While it is clear, an
 * active unit gets infinite sleep, the normal sprite and lights off. While it is set, an inactive
 * unit loses its sleep, shows enable text, and turns on the active sprite and lights. It starts
 * with the lights on.
 */
using UnityEngine;
using UnityEngine.Events;

public class Skill_TransferTrueCannon : ShipUnitSkill, IPlayerTurnPre
{
    Sprite normalSprite;
    Sprite activeSprite;

    Effect_BreathingLights breathingLights;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>($"Sprites/Units/cannon_slash_vertical");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>($"Sprites/Units/cannon_slash_vertical_active");

        breathingLights = shipUnitController.shipUnitVisual.shipUnitMod.GetComponentInChildren<Effect_BreathingLights>();
        breathingLights.gameObject.SetActive(true);
    }

    public void OnPlayerTurnPre()
    {
        // Needs an enemy ship whose AI controller is a TransferAIC; otherwise a cast yields null
        // and the access throws.
        if (!(((shipController as EnemyShipController).AIController as TransferAIC).transferAttcak))
        {
            if (shipUnitController.shipUnitActive) {
                AddBuff<Buff_Sleep>().SetSleepInfinite();
                ChangeSprite(normalSprite);
                breathingLights.gameObject.SetActive(false);
            }
        }
        else {
            // Only a sleeping unit is woken, so the enable text shows once per change.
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
