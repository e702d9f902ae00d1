/*
 * Marks the current bounty finished when the option runs, with no check of its own.
 */
using Tool.Database;

public class OC_SetBountyFinished : OptionContent
{
    public override void Do()
    {
        SetBountyFinished();
    }
}
