using UnityEngine;

/// <summary>
/// Status of a run (and of one bounty's battle); Continue, still going, comes first, so it is the
/// default.
/// </summary>
public enum WantedProcessStatus
{
    Continue,
    Win,
    Lose
}
