/// <summary>
/// Only Power comes from loading. The other two are temporary upgrades and differ in whether they
/// add to the upgrade count.
/// </summary>
public enum PowerDataType
{
    Power, // 载入的能量块
    PowerExtra, // 额外的基础能量块，用于临时升级但不增加升级次数
    PowerAdded, // 额外增加的基础能量块，用于临时升级并增加升级次数，但不会改变插槽原先的颜色
    Normal = Power, // Skill_ExtraPower's name for loaded power
}
