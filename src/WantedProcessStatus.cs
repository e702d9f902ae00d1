using UnityEngine;

/// <summary>
/// Status of an ongoing wanted process; During comes first, so it is the default.
/// </summary>
public enum WantedProcessStatus
{
    During,
    Win,
    Lose
}
