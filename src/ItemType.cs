/// <summary>
/// Kinds of item granted as rewards or sold in the shop.
/// </summary>
public enum ItemType
{
    ShipUnit,
    StarCoin,//金币
    ExtraCoin,//金币加成
    Choice,//金币之外的选择
    Treasure,
    TreasureChoice,
    Expansion,
    Event,
    Restore,//修复血量
    CorePoint,//核心能量池
    Move,
    /// <summary>
    /// Despite the name, the comment says RestoreHalf repairs 100% of HP.
    /// </summary>
    RestoreHalf,//100%修复血量
    ExtraDays,//额外天数
    Talent,//额外天赋
    TalentChoice,//额外天赋
    ExtraTreasureChoice, // 额外收藏品
}
