/// <summary>
/// A dragged object must pass through notDragging after dragBack before it can be dragged again.
/// </summary>
public enum DragStatus
{
    notDragging, //未拖动状态，对象在可拖动范围内时才能切换到拖动状态
    dragging,    // 拖动状态
    dragBack,   //复原中状态，此状态下不可进入拖动状态
}
