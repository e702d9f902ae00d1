/*
 * Holds a set of colors for a weight entry, copied from the source set with duplicates dropped.
 * OnLoad adds the single powerColor field to the set unless that field is None or the color is
 * already present.
 */
using Lean.Localization;

public class PowerColorWeight
{
    public PowerColor powerColor;
    public PowerColors powerColors = new();
    public PowerColorWeight()
    {
    }

    public PowerColorWeight(PowerColors powerColors)
    {
        // The field initializer has just created this set, so clearing it here has no effect on
        // other objects.
        this.powerColors.colorList.Clear();
        foreach (PowerColor color in powerColors.colorList)
        {
            if (!this.powerColors.colorList.Contains(color))
            {
                this.powerColors.colorList.Add(color);
            }
        }
    }

    public void OnLoad()
    {
        if (powerColor != PowerColor.None && !powerColors.colorList.Contains(powerColor))
        {
            powerColors.colorList.Add(powerColor);
        }
    }
}
