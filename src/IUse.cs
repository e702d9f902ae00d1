/// <summary>
/// A skill used by clicking its unit, with a cooldown (Buff_Use): OnClick runs the effect,
/// OnClickPreview shows it.
/// </summary>
public interface IUse : IClick
{
}
