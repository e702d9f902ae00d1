/// <summary>
/// Outcome of a collider clash: none, a tie, or either side's win, with or without defence.
/// </summary>
public enum ColliderStatus
{
    nill, equal, playerWin, enemyWin, playerWinNoDefence, enemyWinNoDefence
}

