using UnityEngine;

/// <summary>
/// Laser results are seen from the player's side, unlike ColliderStatus, which names the winning
/// side.
/// </summary>
public enum LaserStatus{
    nill,//无状态
    equal,//平局
    win,//玩家赢
    lose,//玩家输

}
