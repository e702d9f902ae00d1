/// <summary>
/// Other is the default value, for rewards outside the listed kinds.
/// </summary>
public enum RewardTag
{
    Other,
    StarCoin,//星币
    Treasure,//收藏品
    TreasureChoice,//收藏品三选一
    UnitChoice,//单位三选一
    Expansion,//扩容奖励
    Material,//获得材料奖励
    Life,//恢复血量奖励
    Move,//机动力提升奖励
    Restore,//修复血量奖励
    Event,//抽取一个随机事件
    Shield,//获得护盾
    Shop,//打开商店
    SlotRefit,//插槽改装
    Unit,//单位
    Upgrade,//随机升级一个三角插槽
    Legend,//抽取一个随机text
    RestoreHalf,//100%恢复
    ExtraDays,//额外天数
    TalentChoice,//天赋选择
    Final,//结算最后奖励
}
