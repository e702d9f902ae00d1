/*
 * Draws one preview card: colour image and frame, a number or "?", and a marker shown when the
 * entry is over the hand limit. Colour visuals are re-applied only when the colours change.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PowerPreview : MonoBehaviour
{
    public TextMeshProUGUI text;

    private PowerColors powerColors;

    public Image image;
    public Image frame;

    public GameObject overNumImage;
    private void Awake()
    {
        // Starts at None so the first Refresh compares against a known colour set.
        powerColors = new PowerColors(PowerColor.None);
        PowerVisual.SetVisual(image, frame, powerColors, null);
    }

    public void Refresh(bool showPower, bool showColor, int power, PowerColors powerColors, bool overNum)
    {
        gameObject.SetActive(true);
        //颜色
        if (!showColor)
        {
            // Hidden colours are drawn as None, whatever colours the caller passed.
            powerColors = new PowerColors(PowerColor.None);
        }
        // Skips SetVisual when the colours match what is already drawn.
        if (!this.powerColors.EqualColors(powerColors))
        {
            PowerVisual.SetVisual(image, frame, powerColors, null);
            this.powerColors = powerColors;
        }

        //数字
        if (!showPower)
        {
            text.text = "?";
        }
        else
        {
            // Clamps the shown number to the range 1 to Define.powerLimit. Example: 0 shows "1".
            if (power < 1)
            {
                power = 1;
            }

            if (power > Define.powerLimit)
            {
                power = Define.powerLimit;
            }
            text.text = power.ToString();
        }

        if (!overNum)
        {
            overNumImage.SetActive(false);
        }
        else
        {
            overNumImage.SetActive(true);
        }
    }
}
