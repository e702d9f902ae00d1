/*
 * Displays one power value as a number with color visuals, repainting whenever a powerVisualChange
 * event fires. Its colors are the None set created in Awake, and Refresh(int) changes only the
 * number and text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemPower : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Image image;
    public Image baseImage;
    public Image frame;
    public GameObject newEffect;
    public int power;
    PowerColors powerColors;

    void Awake()
    {
        // The colors must exist before SetVisual and before the listener can call Refresh.
        powerColors = new PowerColors(PowerColor.None);
        PowerVisual.SetVisual(image, frame, powerColors);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.powerVisualChange, Refresh);
    }


    void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.powerVisualChange, Refresh);
    }


    public void Effect()
    {
        // Switching the effect off and then on makes its OnEnable run again even if it was already
        // active.
        newEffect.SetActive(false);
        newEffect.SetActive(true);
    }

    void Refresh()
    {
        PowerVisual.SetVisual(image, frame, powerColors);
    }

    /// <summary>
    /// Stores the number, repaints with the unchanged colors, and writes the number as text.
    /// </summary>
    public void Refresh(int power)
    {
        this.power = power;
        PowerVisual.SetVisual(image, frame, powerColors);
        text.text = power.ToString();
    }
}
