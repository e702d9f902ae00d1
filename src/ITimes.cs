/// <summary>
/// A skill triggered by clicking its unit, a limited number of times (Buff_Times): OnClick runs
/// the effect, OnClickPreview shows it.
/// </summary>
public interface ITimes : IClick
{
}
