using System.Text;
using Lean.Localization;
using TMPro;
using UnityEngine;

/// <summary>
/// The popup over the difficulty selector: every rule the chosen difficulty brings, one line per
/// level from 1 up to it, since each level keeps the rules of the ones below.
/// </summary>
public class DifficultyInfoRefresher : MonoBehaviour
{
    public TextMeshProUGUI infoText;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void RefreshDifficultyInfo(int difficulty)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 1; i <= difficulty; i++)
        {
            builder.Append(string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/DiffcultyString_" + i.ToString()), i));
            if (i < difficulty)
            {
                builder.Append("\n");
            }
        }
        infoText.text = builder.ToString();
    }
}
