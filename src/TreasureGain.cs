/// <summary>
/// How a treasure is come by (DataTreasure.GainType). These four are the ones a ship's collection
/// counts; the shop kinds (ShopCostType) share the column and follow them.
/// </summary>
public enum TreasureGain
{
    Act = 0,//事件获得
    Rank = 1,//悬赏奖励
    Curse = 2,//诅咒
    Reward_Level = 3,//等级奖励
}
