/// <summary>
/// How a bounty's battle stands, in the WantedProcessStatus values that Wanted.battleOver holds:
/// Normal for a battle not yet decided, Lose for a lost one.
/// </summary>
public static class BattleOver
{
    public const WantedProcessStatus Normal = WantedProcessStatus.Continue;
    public const WantedProcessStatus Lose = WantedProcessStatus.Lose;
}
