/// <summary>
/// An ITimes skill whose click first asks for a target (ITwoStepClick).
/// </summary>
public interface ITwoStepTimes : ITimes
{
}
