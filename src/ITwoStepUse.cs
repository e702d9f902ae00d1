/// <summary>
/// An IUse skill whose click first asks for a target (ITwoStepClick).
/// </summary>
public interface ITwoStepUse : IUse
{
}
