/// <summary>
/// The declared order is the stacking order from bottom to top; reordering changes which layer
/// draws above which.
/// </summary>
public enum UI_Layer
{
    //按照从下到上的顺序排列
    Bottom,//最底层
    Middle,//中间层
    Top,//最上层
    System,//系统层
    Overlay,//覆盖层
}
