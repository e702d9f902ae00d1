/// <summary>
/// Uses only the base behaviour, with no extra hooks.
/// </summary>
public class AIC_Sleep : AIController
{
}
