using UnityEngine;

/// <summary>
/// Slot changes offered by refit events; the members without comments also change slot contents or
/// limits.
/// </summary>
public enum SlotRefitType
{
    AddWhite,//增加白色
    AddBlue,//增加蓝色
    AddPurple,//增加紫色
    AddHighest,//增加最高
    AddLowest,//增加最低
    RemoveHighest,//去除一种最高
    RemoveLowest,//去除一种最低
    DemoteHighest,//降级一种最高
    AddEquiptLimit,//增加装备上限
    SubEquiptLimit,//减少装备上限
    Duplicate,
    AddPowerAdded,
    ClearSlot,
}
