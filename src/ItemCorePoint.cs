/// <summary>
/// A reward of num core (energy pool) points.
/// </summary>
public class ItemCorePoint : Item
{
    public int num;
}
