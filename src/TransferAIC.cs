/// <summary>
/// AI of a ship that switches between attack and charge mode; its units read and flip the mode.
/// The ship starts in attack mode, its first ship mod.
/// </summary>
public class TransferAIC : AIController
{
    public bool transferAttcak = true;
}
