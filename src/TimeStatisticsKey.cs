/// <summary>
/// Names of the seeded draws that are keyed by name rather than by a literal string; the name is
/// the key handed to UtilsClass.RandomRange.
/// </summary>
public enum TimeStatisticsKey
{
    poll_enemy,
}
