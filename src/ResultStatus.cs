/// <summary>
/// lose is 0, so a default ResultStatus reads as a loss.
/// </summary>
public enum ResultStatus
{
    lose, // 输
    win, // 赢
    equal, // 平局
}
