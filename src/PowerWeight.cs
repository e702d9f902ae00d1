/// <summary>
/// One entry of a ship's power core: a value that the deck deals as an energy core's power.
/// </summary>
public class PowerWeight
{
    public int power;

    public PowerWeight()
    {
    }

    public PowerWeight(int power)
    {
        this.power = power;
    }
}
