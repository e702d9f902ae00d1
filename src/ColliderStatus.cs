/// <summary>
/// The first two values need no protection rule; the last four differ only in whether the winning
/// side is protected after the collision.
/// </summary>
public enum ColliderStatus
{
    nill,//无状态，表明此次碰撞体可能不是战斗碰撞体，或并未参与战斗，或无需处理碰撞体重建
    equal,//平局
    playerWin,//玩家赢，胜利者应被保护，敌人会被销毁，
    enemyWin,//敌人赢，胜利者应被保护，玩家会被销毁，
    playerWinNoDefence,//玩家赢，胜利者不被保护，敌人会被销毁，
    enemyWinNoDefence,//敌人赢，胜利者不被保护，玩家会被销毁，
}
