/// <summary>
/// Three outcomes a battle result can take: win, equal or lose.
/// </summary>
public enum ResultStatus
{
    win, equal, lose
}
