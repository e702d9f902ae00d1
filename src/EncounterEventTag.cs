/// <summary>
/// Unknown is the default value, so an unset tag never maps to a real event.
/// </summary>
public enum EncounterEventTag
{
    Unknown,
    ShipUnit, // 单位获取
    Treasure, // 收藏品获取
    StarCoin,//赠送星币
    Upgrade, //升级
    Expansion, //扩容
    Material, //材料
    Repaire, //修复
    Shop, //随机商店
    Shield, //护盾
    SlotRefit, //插槽改装
    Move, //机动力
    Exchange, //交换或者背景
    ColorSlot, //随机增加颜色
    Clue,//线索
}
