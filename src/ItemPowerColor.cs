/*
 * Displays a color set as image and frame visuals, repainting on each powerVisualChange event.
 * Refresh(PowerColors) keeps the passed object itself, so later changes to it show at the next
 * repaint.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPowerColor : MonoBehaviour
{
    public Image image;
    public Image frame;
    public GameObject newEffect;
    public PowerColors powerColors;

    void Awake()
    {
        powerColors = new PowerColors(PowerColor.None);
        PowerVisual.SetVisual(image, frame, powerColors);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.powerVisualChange, Refresh);
    }

    void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.powerVisualChange, Refresh);
    }

    /// <summary>
    /// Deactivating and then reactivating the effect makes its OnEnable run again even if it was
    /// already active.
    /// </summary>
    public void Effect()
    {
        newEffect.SetActive(false);
        newEffect.SetActive(true);
    }

    void Refresh()
    {
        PowerVisual.SetVisual(image, frame, powerColors);
    }

    public void Refresh(PowerColors powerColors)
    {
        // The reference is stored without copying, and it is shared with the caller.
        this.powerColors = powerColors;
        PowerVisual.SetVisual(image, frame, powerColors);
    }
}
