using System;

/// <summary>
/// One energy core an enemy unit loads: its power and colour.
/// </summary>
[Serializable]
public class AIPowerData
{
    public int power;
    public PowerColor powerColor;

    public AIPowerData(int power, PowerColor powerColor)
    {
        this.power = power;
        this.powerColor = powerColor;
    }
}
