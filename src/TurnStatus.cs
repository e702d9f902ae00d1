/*
 * Battle turn phases in declared order; BattleStart is 0, the default.
 */
using UnityEngine;

public enum TurnStatus
{
    BattleStart,
    EnemyTurnPre,
    EnemyTurn,
    EnemyTurnEnd,
    PlayerTurnPre,
    PlayerTurn,
    PlayerTurnEnd,
    TurnCaculatePre,
    TurnCaculate,
    TurnCaculateEnd,
    BattleEnd
}
