/// <summary>
/// A reward of move extra move points.
/// </summary>
public class ItemMove : Item
{
    public int move;

    public ItemMove(int move, ItemType itemType) : base(itemType)
    {
        this.move = move;
    }
}
