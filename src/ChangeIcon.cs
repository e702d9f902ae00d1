/*
 * Each late update picks the icon sprite from the last input device the UI controller manager
 * recorded. Gamepads and touchscreens get the gamepad sprite, and any other device gets the
 * keyboard sprite.
 */
using UnityEngine.UI;
using UnityEngine;

public class ChangeIcon : MonoBehaviour
{
    public Image icon;
    public Sprite keyboard;
    public Sprite gamepad;

    /// <summary>
    /// This stays null when no ImageEffect sits on the same object, which is why every use checks
    /// it first.
    /// </summary>
    ImageEffect effect;

    private void Awake()
    {
        effect = GetComponent<ImageEffect>();
    }
    private void LateUpdate()
    {
        if(Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Gamepad||Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen)
        {
            // The sprite and effect are only touched when the sprite actually changes, not on
            // every frame.
            if(icon.sprite!=gamepad)
            {
                icon.sprite = gamepad;
                if(effect!=null)
                {
                    effect.effect.sprite = gamepad;
                    // Turning the effect off and back on makes Unity run its disable and enable
                    // callbacks again after the effect's sprite has been swapped.
                    effect.enabled = false;
                    effect.enabled = true;
                }
            }
        }
        else
        {
            if (icon.sprite != keyboard)
            {
                icon.sprite = keyboard;
                if (effect != null)
                {
                    effect.effect.sprite = keyboard;
                    effect.enabled = false;
                    effect.enabled = true;
                }
            }
        }
    }
}
