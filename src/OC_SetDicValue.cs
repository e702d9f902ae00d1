/*
 * Stores args[1] under key args[0] through SetDicValue when the option runs, with no check.
 */
using Tool.Database;

public class OC_SetDicValue : OptionContent
{
    public override void Do()
    {
        SetDicValue(args[0], args[1]);
    }
}
