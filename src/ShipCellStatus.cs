/// <summary>
/// None is for cells that take no units, while Empty cells can accept one.
/// </summary>
public enum ShipCellStatus
{
    None,
    Empty,//可插入状态
    Equipped,//已插入
}
